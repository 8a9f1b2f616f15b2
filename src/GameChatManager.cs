/*
 * Keeps the chat of an online game. Setup stores the local player and game and turns the component
 * on or off. AddChat appends "name: message" lines and raises the new-message sign, HideAnims
 * lowers it, and Clear empties the lines.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The chat of an online game.
/// </summary>
public class GameChatManager : zfMonoBehaviourSingleton<GameChatManager>
{
    public bool Shown;
    public List<string> Lines = new List<string>();
    /// <summary>Shown when a new line arrives while the chat is hidden.</summary>
    public GameObject NewMessageSign;
    public string PlayerName;
    public Guid GameId;
    public Guid PlayerId;
    public int PlayerIndex;

    public void Setup(string name, Guid gameId, int playerIndex, bool enabled, Guid playerId)
    {
        PlayerName = name;
        GameId = gameId;
        PlayerIndex = playerIndex;
        this.enabled = enabled;
        PlayerId = playerId;
    }

    public void Clear() => Lines.Clear();

    public void AddChat(string message, int playerIndex, string name, bool isNew)
    {
        Lines.Add(name + ": " + message);
        // Lines that are not new never raise the sign, and neither does any line while Shown is
        // true.
        if (isNew && !Shown)
            NewMessageSign.SetActive(true);
    }

    public void HideAnims() => NewMessageSign.SetActive(false);
}
