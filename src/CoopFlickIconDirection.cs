/*
 * Four flick directions stored as bytes, clockwise from FLICK_UP = 0 to FLICK_LEFT = 3.
 */
using UnityEngine;

public enum CoopFlickIconDirection : byte
{
  FLICK_UP,
  FLICK_RIGHT,
  FLICK_DOWN,
  FLICK_LEFT
}
