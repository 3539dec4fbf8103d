/*
 * Handles city achievements. A static bitmask records which cities are open, and tables hold each
 * city's star score and coordinates. Create picks an open or empty marker prefab, and
 * CreateOnEarth pins a marker onto a globe. Start loads the city's image and adds star icons.
 */
using UnityEngine;

public class csCity : csMobileHelper {
	/// <summary>
	/// One bit per city index; getCityAngle and CreateOnEarth use the same index into the
	/// coordinate tables.
	/// </summary>
	public static long status = 0;
	static int[]	CityStar = {1, 1, 1, 1, 1, 1, 2, 3, 2, 3, 1, 2, 2, 2, 2, 2, 3, 2, 1, 1};
	static float[]	Latitude = {37.34f, 35.4f, 37.58f, 41.54f, 41.01f, -22.91f, -33.51f, 39.55f, 14.2f, 40.68f, 30.03f, 36.1f, -27.9f, 51.3f, 41.23f, 11.33f, 18.58f, 48.51f, 55.8f, 34.03f};
	static float[]	Longitude = {126.58f, 139.45f, 23.43f, 12.3f, 28.58f, -43.19f, 151.12f, 116.25f, 100.33f, -74.04f, 31.13f, -115.08f, -109.25f, -0.50f, 2.90f, 104.55f, 72.49f, 2.21f, 37.60f, -118.15f};
	public int	nType;
	public bool	bAnimation;
	public Transform txtTitle;
	public Transform txtInfo;
	public Transform imgCity;

	public static GameObject Create(int nType, Vector3 pos) {
		bool	bOpen = isOpened(nType);

		GameObject city = (GameObject)Instantiate(Resources.Load(bOpen? "Achieve/city" : "Achieve/city_empty"), pos, Quaternion.identity);
		city.GetComponent<csCity>().nType = nType;

		return city;
	}

	/// <summary>
	/// Reads a value written as degrees.minutes and returns decimal degrees, keeping the sign.
	/// Example: 37.34 becomes 37 + 34/60 ≈ 37.567, and -22.91 becomes -(22 + 91/60) ≈ -23.517.
	/// </summary>
	public static float cvt2Euler(float a60) {
		float angle, minutes;
		float a = (a60 > 0)? a60 : -a60;

		angle = (int)a;
		minutes = (a - angle) * 100f / 60f;

		return (a60 > 0)? angle + minutes : -angle - minutes;
	}

	public static GameObject CreateOnEarth(int nType, Transform earth, float r) {
		// The globe is reset to identity so the marker is placed in unrotated space, then its
		// rotation is restored. The marker is parented first, so it keeps its place on the surface
		// as the globe turns.
		Quaternion	saveRotation = earth.rotation;
		GameObject	city = (GameObject)Instantiate(Resources.Load("Achieve/Star 1"), earth.position, Quaternion.identity);

		city.layer = 0;
		// The radius is pushed 1% outward so the marker sits just above the surface.
		r *= 1.01f;
		earth.rotation = Quaternion.identity;
		city.transform.localScale = new Vector3(earth.localScale.x * .1f, earth.localScale.y * .1f, earth.localScale.z * .1f);
		city.transform.Translate(0, 0, -r);
		city.transform.parent = earth.transform;
		city.transform.RotateAround(earth.position, Vector3.right, cvt2Euler(Latitude[nType]));
		city.transform.RotateAround(earth.position, Vector3.down, 108 + cvt2Euler(Longitude[nType]));

		earth.rotation = saveRotation;

		return city;
	}

	public static Vector2 getCityAngle(int idCity) {
		// Returns the same angles CreateOnEarth uses: x is longitude plus the 108 offset, and y is
		// latitude. csEarth.SetDestination takes them in that order.
		return new Vector2(cvt2Euler(Longitude[idCity]) + 108, cvt2Euler(Latitude[idCity]));
	}

	public static void setOpen(int nType) {
		csAchievement.Open(csAchievement.Type.CITY + nType);
		// C# already uses only the low 6 bits of a long shift count, so isOpened's unmasked shift
		// reads the same bit. An index of 64 would share bit 0.
		status |= 1L << (nType & 0x3F);
	}

	public static bool isOpened(int nType) {
		return (status & (1L << nType)) != 0;
	}

	public static int getScore(int nType) {
		return CityStar[nType];
	}

	public static	long	newAC = 0;
	public override void Start() {
		if (imgCity) {
			// Materials are named from 1, so city 0 loads c1.
			imgCity.GetComponent<MeshRenderer>().material = (Material)Resources.Load("Achieve/imgCity/Materials/c" + (nType + 1));
			if (CityStar[nType] > 1) {
				Vector3	pos = transform.Find("Star").position;
				// The prefab's own Star child is the first star, so only the extras are added,
				// spaced 0.39 units along x. Example: 3 stars adds copies at +0.39 and +0.78.
				for (int i = 1; i < CityStar[nType]; ++i){
					GameObject star = (GameObject)Instantiate(Resources.Load("Achieve/Star"), new Vector3(pos.x + 0.3907777f * i, pos.y, pos.z), Quaternion.identity);
					star.transform.parent = transform;
				}
			}
		}

		if (bAnimation) {
			animation.Play();
			audio.Play();
		}
	}
}
