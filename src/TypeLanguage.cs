/*
 * Three languages; English is value 0, the default for unset fields.
 */
using UnityEngine;
using UnityEngine.UI;

public enum TypeLanguage
{
    English,
    Russia,
    Vietnamese
}
