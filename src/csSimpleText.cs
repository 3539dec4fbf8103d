/*
 * Creates a floating text object from a prefab at a given position, sets its message, and returns
 * the component.
 */
using UnityEngine;

public class csSimpleText : csMobileHelper {
    public csMsText txt;

    public static csSimpleText Create( Vector3 position, string strMsg ) {
        GameObject g = (GameObject)Instantiate(Resources.Load("UI/pfSimpleText"), position, Quaternion.identity);
        csSimpleText st = g.GetComponent<csSimpleText>();
        st.txt.UpdateText(strMsg, 0,0);
        return st;
    }
}
