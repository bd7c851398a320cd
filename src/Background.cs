/*
 * Serializable struct pairing a GameObject with two float speeds named after the two Mode values.
 */
using System;
using UnityEngine;

[Serializable]
public struct BackGround
{
    public GameObject objs;
    public float speedEndless;
    public float speedBirdHunting;
}
