/*
 * Base for deck-selection pages. It defines the deck kinds and a shared flow that renames the deck
 * shown on a panel. The rename skips the server when the typed name matches the stored one, and
 * fills an empty entry with the deck's default name. On a server reply it copies the returned name
 * into the input, its placeholder and the deck data, then calls the finish callback.
 */
using System;
using Niku.Models.Data;
using Niku.Models.Data.Response;
using Niku.Service;
using UnityEngine;

public abstract class AbstractEditDeckSelectPageScene : PageSceneRoot
{
    /// <summary>
    /// The integer value of each member is sent as the deck type in the rename request: Quest is 1,
    /// Coliseum 2 and SoloColiseum 3.
    /// </summary>
    public enum EditDeckType
    {
        Quest = 1,
        Coliseum,
        SoloColiseum
    }

    protected virtual void SetDeckData()
    {
    }

    protected virtual void EditDeckNameRequest(AbstractEditDeckSelectPanel panel, EditDeckType type, Action onFinish)
    {
        string value = panel.uiInput.value;
        bool isSameName = panel.playerDeckData.name == value;
        if (isSameName)
        {
            onFinish.Call();
        }
        else
        {
            // An empty entry is replaced by the default name first, and if that default already
            // matches the stored name no request is made.
            if (string.IsNullOrEmpty(value))
            {
                value = panel.playerDeckData.GetDeckName(type, value);
                panel.uiInput.value = value;
                isSameName = (panel.playerDeckData.name == value);
                if (isSameName)
                {
                    onFinish.Call();
                    return;
                }
            }
            SystemServiceGenerated.New().EditDeckName((int)type, panel.playerDeckData.deckId, value, delegate(EditDeckNameResponse response)
            {
                string text = response.playerDeck.name;
                panel.uiInput.value = text;
                panel.uiInput.defaultText = text;
                panel.playerDeckData.name = text;
                onFinish.Call();
            }, delegate
            {
                panel.uiInput.value = panel.playerDeckData.GetDeckName(type, value);
                onFinish.Call();
            });
        }
    }

    public virtual void OnSubmit()
    {
    }
}
