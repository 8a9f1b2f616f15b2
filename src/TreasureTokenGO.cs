/*
 * Marks a Unity object with the treasure type it stands for.
 */
using UnityEngine;
using garvoVo.Logic.INS.Model;

public class TreasureTokenGO : MonoBehaviour
{

	public TreasureType type;
}
