/*
 * Sets the boss-choice UI's boss name when this object is enabled, and unlocks the boss view when
 * lvBoss is at most ItemManager.lvBossSee: activeObj is hidden and the main and extra sprites turn
 * white.
 */
using UnityEngine;
using System.Collections.Generic;

public class CheckBoss : MonoBehaviour {

    public SpriteRenderer viewObj;
    public List<SpriteRenderer> listOtherView;
    public GameObject activeObj;
    public int lvBoss;
    int indexBoss;
    /// <summary>
    /// lvBoss maps to a one-based name index: below 72 it is lvBoss/4 (8 gives 2, so list entry 1),
    /// above 72 it subtracts 4 first (80 gives 76/4 = 19), and 72 itself gives 30.
    /// </summary>
    void OnEnable () {
        if (lvBoss == 72){
            indexBoss = 30;
        }
        else if (lvBoss < 72){
            indexBoss = lvBoss/4;
        }
        else{
            indexBoss = (lvBoss-4)/4;
        }
        UIChooseBoss.instance.txtNameBoss.text = UIChooseLevel.instance.listNameBoss[indexBoss-1];
        if (lvBoss <= ItemManager.lvBossSee){
            activeObj.SetActive(false);
            viewObj.color = Color.white;
            if (listOtherView.Count != 0)
            {
                for(int i = 0;i<listOtherView.Count;i++){
                    listOtherView[i].color = Color.white;
                }
            }
        }
    }
}
