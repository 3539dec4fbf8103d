/*
 * Keeps a chat log for the two board players and a sliding panel that shows one message at a time.
 * Start registers OnTextIncomming as the game's text callback and publishes the instance in
 * theLog. Each accepted message is stored as a csMsg, the view jumps to it, and bDirty makes
 * Update redraw the title and body on the next frame. Button ids 0 to 3 toggle the panel, step
 * back, step forward, and start or send typing through a touch-screen keyboard that OnGUI polls.
 * LateUpdate eases the panel between two positions according to the static bMaximized flag.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Text;

/// <summary>
/// One log entry: the sending player and the decoded message text.
/// </summary>
public class csMsg
{
    public player p;
    public string strMessage;

    public csMsg(player p, string Msg)
    {
        this.p = p;
        strMessage = Msg;
    }
}


public class csMsgLogDialog : csMobileHelper
{
    public GUISkin skin;

    private TouchScreenKeyboard keyboard;

    public static csMsgLogDialog theLog;

    public csMsText msTitle;
    public csMsText msMsg;
    public csMsText msFrom;
    public Transform inputBox;
    public Transform tIcon;
    public csSimpleColorLerp[] incomming;
    public csSimpleMotion buttonMotion;

    public List<csMsg> msgs = new List<csMsg>();
    /// <summary>
    /// Set whenever msgs or nIndex change; Update clears it and refreshes the title and the shown
    /// message once.
    /// </summary>
    bool bDirty = true;
    bool bTyping = false;

    string strChat = string.Empty;
    /// <summary>
    /// Index of the message on display; it stays 0 while the log is empty, so Update shows 0 of 0.
    /// </summary>
    int nIndex = 0;

    /// <summary>
    /// Static, so other code can test whether the log is open; Start and OnDestroy reset it so each
    /// new dialog begins collapsed.
    /// </summary>
    public static bool bMaximized = false;

    Vector3 orgPosition = Vector3.zero;
    Vector3 downPosition;
    protected static string strDialogPrefab = "UI/pfMCDialog_MsgLog";

    Transform root;
    public static csMsgLogDialog Create()
    {
        GameObject go = (GameObject)GameObject.Instantiate(UnityEngine.Resources.Load(strDialogPrefab), new Vector3(1000f, 0f, -2f), Quaternion.identity);// create dialog prefab
        return go.GetComponent<csMsgLogDialog>();
    }

    public override void Start()
    {
        bMaximized = false;
        theLog = this;
        msgs.Clear();
        // Replaces any earlier callback, so only the most recently started log receives messages;
        // OnDestroy clears it again.
        csGame.cbOnTextMessage = OnTextIncomming;
    }

    public void OnDestroy()
    {
        bMaximized = false;
        csGame.cbOnTextMessage = null;
    }



    void LateUpdate()
    {
        // A zero position marks the rest positions as not yet captured. On the first LateUpdate
        // the current spot becomes the open position, and a point 7.2 units times localScale.y
        // lower becomes the collapsed one.
        if (orgPosition == Vector3.zero)
        {
            orgPosition = transform.position;
            downPosition = transform.position + Vector3.down * 7.2f*transform.localScale.y;
        }
        // Moving a deltaTime*5 fraction of the remaining distance each frame gives a slide that
        // slows as it nears the target.
        transform.position = Vector3.Lerp(transform.position, bMaximized ? orgPosition : downPosition , Time.deltaTime * 5f);
    }

    public override void Update()
    {
        if (bDirty)
        {
            bDirty = false;
            // The title format gets the 1-based position and the total: the third of five messages
            // gives 3 and 5, and an empty log gives 0 and 0.
            msTitle.UpdateText(string.Format(csText.get(csText.Type.INFO_INCOMMING_MSG), msgs.Count > 0 ? nIndex + 1 : 0, msgs.Count));
            if (nIndex < msgs.Count)
            {
                loadMsg(msgs[nIndex]);
            }
        }

        // Once the newest message is visible with the panel open, the flash and button motion
        // started in OnTextIncomming are switched off.
        if (nIndex == msgs.Count - 1)
        {
            if (bMaximized)
            {
                foreach (csSimpleColorLerp cs in incomming)
                {
                    cs.tAutoFlash = 0.0f;
                }

                buttonMotion.bOn = false;
            }
        }

    }

    void loadMsg(csMsg msg)
    {
        if (msg == null) return;

        tIcon.gameObject.SetActive(true);
        msFrom.gameObject.SetActive(true);
        msMsg.gameObject.SetActive(true);
        // Sender names are cut to at most 16 UTF-8 bytes.
        msFrom.UpdateText(makeShort(msg.p.Name,16));
        msMsg.UpdateText(msg.strMessage);

        // Cleared first so that a sender without an image doesn't keep the previous sender's
        // picture.
        tIcon.renderer.material.mainTexture = null;
        if (msg.p.image != null)
        {
            tIcon.renderer.material.mainTexture = msg.p.image;
        }
    }

    public void OnTextIncomming(int rid, byte[] raw)
    {

        // Only messages from the two board players are kept; if both have this rid, the pHan check
        // runs last and wins.
        player p = null;
        if (csBoard.pCho != null && csBoard.pCho.RID == rid)
        {
            p = csBoard.pCho;
        }
        if (csBoard.pHan != null && csBoard.pHan.RID == rid)
        {
            p = csBoard.pHan;
        }

        if (p != null)
        {
            // The local player's own messages skip the flash and the alert sound.
            if (rid != csGame.my.RID)
            {
                foreach(csSimpleColorLerp cs in incomming)
                {
                    cs.tAutoFlash = 1.0f;
                }
                buttonMotion.bOn = true;
                csSimpleSpotSound.Create("incomming");
            }
            msgs.Add(new csMsg(p, Encoding.UTF8.GetString(raw)));
            // Each new message jumps the view to the end of the log, even while an older one is
            // being read.
            nIndex = msgs.Count - 1;
            bDirty = true;
        }

    }

    void OnGUI()
    {
        // Nothing runs outside typing mode, so the keyboard is polled only between the two
        // DoAction calls.
        if (!bTyping) return;


        SetGUIMatrix();
        GUI.skin = skin;

        Rect rectHidden = new Rect();
        
        Vector3 vMin = GUI.matrix.inverse.MultiplyPoint(Camera.main.WorldToScreenPoint(inputBox.renderer.bounds.min));
        Vector3 vMax = GUI.matrix.inverse.MultiplyPoint(Camera.main.WorldToScreenPoint(inputBox.renderer.bounds.max));
        rectHidden.width = (vMax.x - vMin.x)-20;
        rectHidden.height = (vMax.y - vMin.y);
        rectHidden.x = vMin.x+10;
        rectHidden.y = DefaultScreenHeight - vMin.y - rectHidden.height;

        GUIStyle style = GUI.skin.GetStyle("TextField");
        style.alignment = TextAnchor.MiddleLeft;


        if (keyboard != null)
        {
            // The draft is refreshed on every GUI event, trimmed and capped at 64 UTF-8 bytes.
            strChat = makeShort(keyboard.text.Trim(), 64);
            if (keyboard.wasCanceled)
            {
                strChat = string.Empty;
                OnClick( 3 /*btnSend*/, null );
            }
            else if (keyboard.done)
            {
                OnClick( 3 , null );
            }
        }
    }

    /// <summary>
    /// Returns the longest character prefix whose UTF-8 encoding fits in nBytes, trying the longest
    /// length first. For "héllo" and 3 bytes, lengths 5, 4 and 3 encode to 6, 5 and 4 bytes, so
    /// "hé" (3 bytes) is returned. An empty string, or one whose first character alone is too long,
    /// comes back unchanged.
    /// </summary>
    string makeShort(string raw, int nBytes)
    {
        char[] cs = raw.ToCharArray();

        for (int i = cs.Length; i > 0; i--)
        {
            if (Encoding.UTF8.GetBytes(cs, 0, i).Length <= nBytes)
            {
                return new string(cs, 0, i);
            }
        }

        return raw;

    }


    /// <summary>
    /// Hides the keyboard if it is open, discards the draft and leaves typing mode.
    /// </summary>
    public void CloseKeyboard()
    {
        if (keyboard != null)
        {
            if (keyboard.active)
            {
                keyboard.active = false;
            }
            keyboard = null;
        }
        strChat = string.Empty;
        bTyping = false;
    }

    /// <summary>
    /// Toggles typing: one call opens the keyboard with an empty draft, and the next sends a
    /// non-empty draft and ends typing.
    /// </summary>
    void DoAction()
    {
        if (bTyping)
        {
            strChat.Trim();
            if (strChat.Length > 0)
            {
                byte[] raw = Encoding.UTF8.GetBytes(strChat.ToCharArray());

                // The sent bytes are also fed through OnTextIncomming so the sender's own message
                // appears in the log; they are stored only if the local RID matches a board
                // player.
                csGame.net.Talk(0, csGame.my.RID, csNetwork.ContentsType.Text, raw);
                OnTextIncomming(csGame.my.RID, raw);
            }
            bTyping = false;
        }
        else
        {
            bTyping = true;
            strChat = string.Empty;
            keyboard = TouchScreenKeyboard.Open(strChat, TouchScreenKeyboardType.Default, false, false, false, false, string.Empty);
        }
    }


    public override void OnClick(csButton button)
    {
        // Plays the failure sound when the handler returns false, which happens when stepping past
        // either end of the log.
        csSimpleSpotSound.Create(OnClick(button.buttonID, 0) ? "Button" : "ButtonFail");
    }
	public override bool OnClick(int idButton, object param) 
    {
        switch (idButton)
        {
			// Id 0 toggles the panel, 1 and 2 step through the log, and 3 starts or finishes
			// typing; any other id does nothing and still returns true.
			case 0:
				bMaximized = !bMaximized;
				break;

			case 1:
				if(nIndex>0)
				{
					nIndex--;
					bDirty = true;
				}
				else 	return false;
				break;
			case 2:
				if(nIndex<msgs.Count-1)
				{
					nIndex++;
					bDirty = true;
				}
				else 	return false;
				break;
			case 3:
                DoAction();
				break;
        }

        return true;
    }
}
