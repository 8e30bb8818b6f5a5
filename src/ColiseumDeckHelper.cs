/*
 * Static switches shared across scenes; isFromPvpMenu picks whether the deck-select page takes the
 * PVP menu or the hero menu types as its default source and group scene.
 */
using UnityEngine;
using System;
using Niku.Service;
using Niku.Models.Data;

public class ColiseumDeckHelper
{
    public static bool isFromPvpMenu = false;

    public static int currentSelectedDeckNumber = -1;

    public static Type deckSelectPageDefaultTransitionSource
    {
        get
        {
            return isFromPvpMenu ? typeof(PVPMenuPageScene) : typeof(HeroMenuPageScene);
        }
    }
    public static Type deckSelectPageDefaultGroupScene
    {
        get
        {
            return isFromPvpMenu ? typeof(BattleGroupScene) : typeof(HeroGroupScene);
        }
    }
}
