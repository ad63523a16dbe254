/*
 * Finds the device's country and stores its short code under playerPrefsKey, and can send that
 * code with other stored values to a subscribe address. Start begins the location lookup only when
 * the user has enabled location services. The lookup coroutine waits for a fix, reverse-geocodes
 * it over HTTP, parses the XML reply and saves the result, reporting each stage in Status.
 * PushData, which callers start as a coroutine, reads that same PlayerPrefs entry, so it sends a
 * country only after some lookup has saved one.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;
using System.Xml;
using UnityEngine.UI;

public class WWWFormScore : MonoBehaviour {

	/// <summary>
	/// Only the member's name is used, as the name value in PushData's query.
	/// </summary>
	public enum ChooseAccount
	{
		Melvovel,
		Zennetor,
		Tag,
		Belderix,
		PrireTia,
		Dalnenex,
		Galvelia,
		Velrodex
	}
    public Text Status;

	private string subscribe_url = "www.games-portal.example/xee/subscribe.php";
	private string playName = "Player 1";
	private int score = -1;

    string Email;

	private string City=string.Empty, Name=string.Empty;
	public string playerPrefsKey = "Country";

    WWWForm form;

	public ChooseAccount Account = ChooseAccount.Zennetor;
	// Use this for initialization
	void Start () {
		
		getGeographicalCoordinates();

    }


    /// <summary>
    /// Without a "PlayerGPS" key the request goes to the default URL, with no query values. When
    /// the key exists, the values are appended to the query, the stored ones escaped.
    /// </summary>
    public IEnumerator PushData()
    {
        if (PlayerPrefs.HasKey("PlayerGPS"))
        {
            Email=PlayerPrefs.GetString("PlayerGPS");
			Name = Account.ToString();
			City = PlayerPrefs.GetString(playerPrefsKey);
			// The field keeps this query URL, so later calls send it even after the key is gone.
			// Name is an enum member's name and is not escaped.
			subscribe_url = "http://www.games-portal.example/xee/subscribe.php?name="+Name+"&email="+WWW.EscapeURL(Email)+"&city="+WWW.EscapeURL(City);
        }

        WWW www = new WWW(subscribe_url);

        // Yielding the request suspends the coroutine until the request finishes or fails.
        yield return www;

        if (www.error != null)
        {
            Debug.LogError("Loading Error" + www.error);
        }
        else
        {
            Debug.Log("Success" + Email);
        }
       
    }


    ///Get geaographical coordinates
    public void getGeographicalCoordinates()
    {
        if (Input.location.isEnabledByUser)
			StartCoroutine (getGeographicalCoordinatesCoroutine ());
    }
    private IEnumerator getGeographicalCoordinatesCoroutine()
    {
        Status.text = "coroutine Working";

        Input.location.Start();

        // Allows at most 20 one-second waits, so about 20 seconds, for the service to leave
        // Initializing.
        int maximumWait = 20;

        while (Input.location.status == LocationServiceStatus.Initializing && maximumWait > 0)
        {
            Status.text = "Wait Start";

            yield return new WaitForSeconds(1f);

            Status.text = "Wait Over";

            maximumWait--;

        }

        // Stops early if the full wait ran out or the status is Failed. Otherwise it goes on to
        // read lastData.
        if (maximumWait < 1 || Input.location.status == LocationServiceStatus.Failed)
        {
            Status.text = "Input location Stop";

            Input.location.Stop();
            yield break;
        }

        // The coordinates are copied before Stop, and only these two values go into the request as
        // "latlng=lat,long".
        float latitude = Input.location.lastData.latitude;
        float longitude = Input.location.lastData.longitude;

        Input.location.Stop();

        WWW www = new WWW("http://maps.googleapis.com/maps/api/geocode/xml?latlng="
            + latitude + "," + longitude + "&sensor=true");

        yield return www;

        if (www.error != null)
        {
            Status.text = www.error;
            yield break;
        }

        XmlDocument reverseGeocodeResult = new XmlDocument();
        reverseGeocodeResult.LoadXml(www.text);

        Status.text = www.text;

        // Any status other than "OK" ends the lookup and leaves the saved country as it was.
        if (reverseGeocodeResult.GetElementsByTagName("status").Item(0).ChildNodes.Item(0).Value != "OK")
        {
            yield break;
        }

        string countryCode = null;
        bool countryFound = false;

        // Only the first result is scanned. Within each component, short_name is remembered and a
        // type of "country" sets the flag, and the scan stops after the first flagged component.
        // For example, a locality component sets countryCode but not the flag, so the scan goes on
        // and a later country component overwrites the code.
        foreach (XmlNode eachAddressComponent in reverseGeocodeResult.GetElementsByTagName("result").Item(0).ChildNodes)
        {
            if (eachAddressComponent.Name == "address_component")
            {
                Status.text = "address.components";

                foreach (XmlNode eachAddressAttribute in eachAddressComponent.ChildNodes)
                {
                    Status.text = "in last foreach";
                    if (eachAddressAttribute.Name == "short_name")
                    {
                        countryCode = eachAddressAttribute.FirstChild.Value;
                    }
                    if (eachAddressAttribute.Name == "type" && eachAddressAttribute.FirstChild.Value == "country")
                    {
                        countryFound = true;
                    }
                }

                if (countryFound)
                    break;
            }
        }

        // Nothing is saved unless a country component was found.
        if (countryFound && countryCode != null)
        {
            PlayerPrefs.SetString(playerPrefsKey, countryCode);
        }

		// Shows the saved value, which can come from an earlier run when this lookup wrote nothing
		// new.
		Status.text = "Coutry "+ PlayerPrefs.GetString (playerPrefsKey);
       


    }
}
