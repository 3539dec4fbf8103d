/*
 * Cycles through a slash-separated text, showing the next entry every fInterval seconds.
 */
using UnityEngine;

public class csSimpleRollingText : MonoBehaviour {
    public csText.Type idRoll;
    public csMsText msText;
    public float fInterval = 5;

    string [] list;
    private float t = 0;
    private int i = 0;

    void Start() {
        list = csText.get(idRoll).Split('/');
        i = Random.Range(0, list.Length);
    }
    void Update() {
        t -= Time.deltaTime;
        if( t <= 0 ) {
            t = fInterval;
            // Since t starts at 0, the first Update already shows an entry, the one after the
            // random start index.
            msText.UpdateText( list[(++i) % list.Length], 0, 0);
        }
    }
}
