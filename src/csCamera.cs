/*
 * Switches the camera between a side view and a top view by playing one of two animation clips,
 * forward or reversed, and reports each switch through cbViewChange. bFocusOnBottom picks the
 * clip: CameraDownBackward when focus is on the bottom, CameraDownForward otherwise. A button
 * click goes through ChangeView, which flips bTopView. setView moves toward a requested view, and
 * UpdateView swaps the active clip when the focus side changes. OnTopView and OnSideView only set
 * the flag and play nothing.
 */
using UnityEngine;

public class csCamera : csMobileHelper {
	public delegate void OnCamera_ViewChanged (bool bTopView);
	public bool bTopView = false;
	public OnCamera_ViewChanged cbViewChange;
	private bool bFocusOnBottom = true;
	
	public override void OnClick (csButton button){
		base.OnClick (button);

		// At the end of a round without the FREE_TOP_VIEW property, ChangeView runs first so
		// bTopView is already flipped. SmoothFollowAlign is then disabled in the top view and
		// re-enabled in the side view.
		if (csBoard.theBoard.IsEndOfRound() && !csGame.bProperty[(int)Property.FREE_TOP_VIEW]) {
			SmoothFollowAlign	follow = gameObject.GetComponent<SmoothFollowAlign>();
			ChangeView ();
			follow.enabled = !bTopView;
		}
		else {
			ChangeView ();
		}
	}

    private void ChangeView() {
		string	strCamera = (bFocusOnBottom)? "CameraDownBackward" : "CameraDownForward";

		// Reads bTopView before it is flipped: leaving the side view plays the clip backward,
		// leaving the top view plays it forward.
		setPlayMode (strCamera, bTopView);
        animation.Play (strCamera, PlayMode.StopAll);
        // The flag flips after the clip starts, so the callback below receives the view being
        // entered.
        bTopView = !bTopView;

        if (cbViewChange != null)
            cbViewChange(bTopView);
    }

    public void OnTopView() {
        bTopView = true;
    }

    public void OnSideView() {
        bTopView = false;
    }

    public void setView(bool bTopView) {
        // Returns early when the requested view is already current or any clip is still playing,
        // so a request made mid-animation is dropped.
        if (this.bTopView == bTopView || animation.isPlaying)
            return;

        string strCamera = (bFocusOnBottom) ? "CameraDownBackward" : "CameraDownForward";

        // The same direction rule as setPlayMode: from the top view the clip plays forward from
        // time 0, otherwise it plays reversed from its end.
        if (this.bTopView) {
            animation[strCamera].speed = 1;
            animation[strCamera].time = 0f;
        } else {
            animation[strCamera].speed = -1;
            animation[strCamera].time = animation[strCamera].length;
        }

        animation.Play(strCamera, PlayMode.StopAll);

        if (cbViewChange != null)
            cbViewChange(bTopView);
    }

    public void UpdateView(bool bFocusOnBottom) {
        if (this.bFocusOnBottom == bFocusOnBottom)
            return;

        // The camera moves only in the side view; in the top view the new focus is just recorded
        // for the next ChangeView. Example: focus goes from bottom to top. CameraDownBackward
        // plays reversed, then CameraDownForward is queued to play forward once it completes.
        if (!bTopView) {
            if (!bFocusOnBottom) {
                setPlayMode("CameraDownBackward", false);
                animation.Play("CameraDownBackward", PlayMode.StopAll);
                setPlayMode("CameraDownForward", true);
                animation.PlayQueued("CameraDownForward", QueueMode.CompleteOthers);
            } else {
                setPlayMode("CameraDownForward", false);
                animation.Play("CameraDownForward", PlayMode.StopAll);
                setPlayMode("CameraDownBackward", true);
                animation.PlayQueued("CameraDownBackward", QueueMode.CompleteOthers);
            }
        }
        this.bFocusOnBottom = bFocusOnBottom;
    }

    /// <summary>
    /// Reversed playback needs speed -1 and a start at the clip's length, so the clip runs from its
    /// end back to 0.
    /// </summary>
    private void setPlayMode(string strClip, bool bForward) {
        if (bForward) {
            animation[strClip].speed = 1;
            animation[strClip].time = 0f;
        } else {
            animation[strClip].speed = -1;
            animation[strClip].time = animation[strClip].length;
        }
    }
}
