// Stand-in for the ProgressBar asset (not served by any registry): a value from 0 to 100, no drawing.
using System;
using UnityEngine;

namespace ProgressBar
{
    public class ProgressBarBehaviour : MonoBehaviour
    {
        float value;

        public float Value { get => value; set => this.value = Math.Max(0f, Math.Min(100f, value)); }

        public bool isDone => Value >= 100f;

        public void IncrementValue(float inc) => Value += inc;

        public void DecrementValue(float dec) => Value -= dec;
    }
}
