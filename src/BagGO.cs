using garvoVo.Logic.INS.Model;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The bag of the player in slot 0, with the info of the treasure type pressed.
/// </summary>
public class BagGO : MonoBehaviour
{
    public Text Count;
    public Text Info;
    public bool Open;

    public void Init()
    {
        SetOpen(false);
        HideFullInfo();
    }

    public void UpdateContent(Game game) => Count.text = MainGameScreenManager.Instance.PlayerInfos[0].GetPlayer(game).Bag.Count.ToString();

    public void SetOpen(bool open) => Open = open;

    public void ShowFullInfo(int type) => Info.text = ((TreasureType) type).ToString();

    public void HideFullInfo() => Info.text = "";
}
