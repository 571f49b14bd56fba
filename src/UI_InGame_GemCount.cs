/*
 * Label that polls the user's gem total each fixed step and rewrites its text only when the value
 * changes.
 */
using UnityEngine;

public class UI_InGame_GemCount : MonoBehaviour
{
   UILabel lbGem;

   /// <summary>
   /// Starts at 0, so a starting total of 0 leaves the label text as authored until the total
   /// moves.
   /// </summary>
   private int _Prev;

   // Use this for initialization
   void Start()
   {
      lbGem = GetComponent<UILabel>();
   }

   void FixedUpdate()
   {
      if (_Prev != MonoSingleton<BM_cAppController>.Instance.sUserInfo.iGem)
      {
         lbGem.text = MonoSingleton<BM_cAppController>.Instance.sUserInfo.iGem.ToString();
         _Prev = MonoSingleton<BM_cAppController>.Instance.sUserInfo.iGem;
      }
   }
}
