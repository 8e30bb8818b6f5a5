using UnityEngine;
using Niku;
using Niku.Models.Data;
using Niku.Libraries.Audio;

public class TestEffectGenerator
{
}
