/*
 * Base of a game-screen singleton. It holds the menu and chat tweeners, their shown flags, and the
 * undo snapshot, and it logs match stops. Both saves write the current game to the persistent data
 * path, named by its id. Subclasses supply entering and leaving the menu.
 */
using System.Collections.Generic;
using System.IO;
using System.Text.Json;
using UnityEngine;

/// <summary>
/// The state and services that every game screen shares.
/// </summary>
public abstract class IMainGameScreenManagerBase<TSelf, G, P, S> : zfMonoBehaviourSingleton<TSelf>
{
    public bool InTutorial;
    /// <summary>The game as it stood when the local turn began, for undo.</summary>
    public G LastStadium;
    public zfUGUITweener MenuTweener;
    public zfUGUITweener ChatTweener;
    public bool menuShown;
    public bool chatShown;
    public string End_Reason = string.Empty;

    public abstract void EnterMenu();

    public abstract void ExitMenu();

    public virtual void Cleanup()
    {
    }

    public void SendMatchStopToAmplitude()
    {
        Amplitude.Instance.logEvent("match stop", new Dictionary<string, object> { { "reason", End_Reason } });
        // The reason is cleared after each event, so a later stop logs an empty reason unless a
        // new one is set.
        End_Reason = string.Empty;
    }

    public void SaveGameCopy() => WriteJson(".json", GameHolderBase<G, P, S>.Instance.GetCurrentGameData().Data, false);

    /// <summary>
    /// The debug copy holds the whole GameData, including the local players, and is indented; the
    /// plain copy holds the game data only.
    /// </summary>
    public void SaveJsonOfGame() => WriteJson("-debug.json", GameHolderBase<G, P, S>.Instance.GetCurrentGameData(), true);

    void WriteJson(string suffix, object value, bool indented)
    {
        string path = Path.Combine(Application.persistentDataPath, GameHolderBase<G, P, S>.Instance.CurrentGameId + suffix);
        // IncludeFields lets public fields be serialized, and they hold the state here; an
        // existing file of the same name is overwritten.
        File.WriteAllText(path, JsonSerializer.Serialize(value, new JsonSerializerOptions { IncludeFields = true, WriteIndented = indented }));
    }
}
