/*
 * Declares an empty class with no members or behaviour.
 */
using UnityEngine;
using Niku;
using Niku.Models.Data;

public class TestEffectGenerator
{
}
