/*
 * Shows one player's panel beside the board: name, grade, nation and flag, profile picture,
 * round-win markers, and emotion animations. Set fills the panel and starts a coroutine that
 * downloads the picture once and caches it on the player. AddWin and ResetScore manage the win
 * markers. A click on the panel sends an emotion only for the local player.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;

public class csSideInfo : csMobileHelper {
    public bool bWhiteCho;
    public Transform tLoc;
    public Transform tProfile;
    public csMsText strInfo, strNation;
    public csMsText strGrade;
    public GameObject pfPoint;
    public GameObject[] ScorePosition;
    public csSimpleMotion[] emotions;

    public player mPlayer;

    /// <summary>
    /// One marker per won round. AddWin assumes ScorePosition has a slot for each index it reaches.
    /// </summary>
    private GameObject[] Scores = new GameObject[3];
    private int nWin = 0;

    private IEnumerator LoadPictureEnumerator(player p) {
        // The texture is stored on the player, so later Set calls for the same player skip the
        // download. A failed download leaves the old material.
        if (p.image == null && p.imgURL != null) {
            WWW www = new WWW(p.imgURL);
            yield return www;
            if (www.error == null) {
                p.image = www.texture;
            }
        }
        if (p.image != null) {
            tProfile.renderer.material.mainTexture = p.image;
        }
    }
    public void Set(player p) {
        mPlayer = p;

        // Players whose RID is 50..99 get, 80% of the time, a randomly numbered picture URL.
        if (p.RID >= 50 && p.RID < 100 && UnityEngine.Random.Range(0, 100) < 80)
            p.imgURL = "http://www.photos.example/ms4/" + UnityEngine.Random.Range(1, 1033) + ".jpg";


        if (strGrade != null) strGrade.UpdateText(p.Grade + " " + csText.get(csText.Type.GUP), 0, 0);
        if (strInfo != null) strInfo.UpdateText(p.Name, 0, 0);
        if (strNation != null) strNation.UpdateText(csLocale.Convert2ISOToLong(p.LOC), 0, 0);
        csRanker.SetNationFlag(tLoc, p.LOC);

        StartCoroutine(LoadPictureEnumerator(p));
    }

    public void SetEmotion(int nIndex) {
        // Indexes beyond the array are ignored; negative ones are not checked.
        if (nIndex < emotions.Length) emotions[nIndex].DoMotion(csSimpleMotion.Motion.Pump, 5, 1f);
    }
    public void ResetScore() {
        for (int i = 0; i < Scores.Length; i++) if (Scores[i]) Destroy(Scores[i]);
        nWin = 0;
    }
    public void AddWin() {
        GameObject s = (GameObject)Instantiate(pfPoint);
        s.transform.parent = ScorePosition[nWin].transform;
        s.transform.localPosition = Vector3.zero;
        // nWin doubles as the next free slot and the win count, and ResetScore sets it back to 0.
        Scores[nWin++] = s;
    }
    public static string ShortName(string org, int nMax) {
        // Names shorter than nMax are returned untouched. Longer ones keep only the first word,
        // cut to nMax. For example, "abcdefgh ij" with nMax 5 gives "abcde".
        if (org == null || org.Length < nMax) return org;

        org = org.Trim().Split(' ')[0];
        return org.Substring(0, Mathf.Min(org.Length, nMax));
    }

    public override bool OnClick(int idButton, System.Object param) {
        if (csBoard.GetPlayerType(mPlayer.RID) != csBoard.PLAYER_TYPE.LOCAL) return false;

        // idButton is passed on as the emotion index.
        csBoard.theBoard.ShowEmotion(mPlayer.RID, idButton);
        return true;
    }
}
