/*
 * Pairs an id with a hit flag and miss counter, both starting cleared.
 */
using UnityEngine;

public class MissTrippleArrow {
    public int id;
    public bool isHited;
    public int countMiss;

    public MissTrippleArrow (int id) {
        this.id = id;
        isHited = false;
        countMiss = 0;
    }
}
