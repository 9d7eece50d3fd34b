/*
 * Enumerations for how an audio item picks among its sub-items, and whether each sub-item is a
 * clip or another item.
 */
using System;
using UnityEngine;

public enum AudioPickSubItemMode {
    Disabled,
    Random,
    RandomNotSameTwice,
    Sequence,
    SequenceWithRandomStart,
    AllSimultaneously,
    TwoSimultaneously,
    StartLoopSequenceWithFirst
}

public enum AudioSubItemType {
    Clip,      // audio clip
    Item       // AudioItem object
}
