/*
 * Drives the globe. While fRPS is positive it spins and the space camera drifts; SetDestination
 * sets fRPS to zero and the globe eases toward a target. City markers are created hidden on Start
 * and lit one by one. A sun light is tilted by the time of year.
 */
using UnityEngine;
using System;

public class csEarth : csMobileHelper {
    public Camera SpaceView;
    public Transform Sun;
    private float fStartRotate = 0f;
    public float fRPS = 0.02f;
    private Quaternion aDst = Quaternion.identity;
	private GameObject[]	City = new GameObject[(int)CITY.COUNT];
	
	public override void Start() {
		base.Start();
		
		if (transform.renderer) {
			for (int i = 0; i < (int)CITY.COUNT; ++i) {
				City[i] = csCity.CreateOnEarth(i, transform, transform.renderer.bounds.size.x * .5f);
				City[i].SetActive(false);
			}
		}
	}
	
	public void EnlightenCity(int nType) {
		City[nType].SetActive(true);
	}
	
	public void SetIdle() {
		fRPS = .02f;
	}
	
    public void SetDestination(Vector2 ab, int nTargetCity = -1, bool bInstantly = false) {
        // ab.x turns about up and ab.y about left, matching csCity.getCityAngle's longitude and
        // latitude order.
        aDst = Quaternion.AngleAxis(ab.y, Vector3.left) * Quaternion.AngleAxis(ab.x, Vector3.up);

        if (bInstantly) {
            transform.rotation = aDst;
            if (SpaceView)
                SpaceView.transform.rotation = transform.rotation;
        } else {
            // A zero fRPS switches Update into easing mode, with the four-second ramp starting
            // now. SetIdle restores the spin.
            fRPS = 0f;
            fStartRotate = Time.time;
            if (nTargetCity >= 0)
                City[nTargetCity].SetActive(true);
        }
    }

    public override void Update() {
        if (fRPS <= 0) {
            // The blend factor rises from 0 to 1 over 4 seconds. Each frame blends from the
            // current rotation, so the approach speeds up and snaps onto the target at 4 s.
            float fTime = Mathf.Clamp((Time.time - fStartRotate) / 4.0f, 0.0f, 1.0f);
            transform.rotation = Quaternion.Lerp(transform.rotation, aDst, fTime);
        }
        else {
            // The negative angle spins the globe the other way; 0.02 revolutions per second is 7.2
            // degrees a second.
            transform.Rotate(Vector3.up, Time.deltaTime * -360f * fRPS);

            // 減少誤差
            transform.rotation = Quaternion.Lerp(transform.rotation, Quaternion.AngleAxis(transform.rotation.eulerAngles.y, Vector3.up), 0.02f);
        }

		if (SpaceView) {
			// While easing, the camera closes half its gap to the globe each frame. While
			// spinning, it turns the opposite way at a tenth of the globe's rate.
			if (fRPS == 0)
				SpaceView.transform.rotation = Quaternion.Lerp(SpaceView.transform.rotation, transform.rotation, .5f);
			else
				SpaceView.transform.Rotate(Vector3.up, Time.deltaTime * 360f * fRPS / 10f);
		}
		
		if (Sun) {
			float	fSunVert;

			if (fRPS <= 0)
				fSunVert = 0f;	// 讓地球位在陽光完全照射的一側
			else
				fSunVert = -60f;
			// The tilt follows a cosine of the day of year, giving -23.5 degrees at day 0 and
			// +23.5 near day 182. The sun moves 1.4% of the way there each frame.
			float	t = Mathf.Cos(3.141592f * (DateTime.Now.DayOfYear / 365.0f * 360 + 180) / 180.0f) * 23.5f;
			Sun.rotation = Quaternion.Lerp(Sun.rotation, Quaternion.AngleAxis(t, Vector3.forward) * Quaternion.AngleAxis(fSunVert, Vector3.up), .014f);
		}

        transform.localScale = transform.localScale;
	}
}
