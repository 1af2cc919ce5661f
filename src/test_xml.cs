/*
 * Runs an XML round trip at startup. It builds player data with eight tool slots and two
 * timestamps, writes it through Serializer, reads it back, and writes the loaded copy under a
 * second name so the two outputs can be compared.
 */
using UnityEngine;


public class test_xml : MonoBehaviour {

	PlayerDataXml playerData;
	
	// Use this for initialization
	void Start () {

		playerData = new PlayerDataXml(8);
		playerData.Gold = 200;
		playerData.Lifes = 5;
		// Times needs its own array here because the int constructor leaves it null.
		playerData.Times = new PlayerDataTimeXml[2];
		playerData.Times[0] = ConvertTime (System.DateTime.Now);
		playerData.Times[1] = ConvertTime(System.DateTime.Now);
		playerData.DuringRenewLife=0;

		// The second write reuses this storage name with _b appended.
		Serializer.SerializeXML<PlayerDataXml>("zzzzzzzzzzzzzz333",playerData);

		PlayerDataXml loadedData = Serializer.DeserializeXML<PlayerDataXml>("zzzzzzzzzzzzzz333");

		Serializer.SerializeXML<PlayerDataXml>("zzzzzzzzzzzzzz333_b",loadedData);
		Debug.Log("Doone");

	}
	
	// Update is called once per frame
	void Update () {
		
	}

	/// <summary>
	/// Copies the fields one to one and drops milliseconds, so a round trip through both overloads
	/// rounds down to the whole second.
	/// </summary>
	public PlayerDataTimeXml ConvertTime(System.DateTime time)
	{
		return new PlayerDataTimeXml { Year = time.Year, Month = time.Month, Day = time.Day, Hour = time.Hour, Minutes = time.Minute, Seconds = time.Second };
	}

	/// <summary>
	/// The DateTime constructor throws ArgumentOutOfRangeException when any field is out of range,
	/// for example Month 0.
	/// </summary>
	public System.DateTime ConvertTime(PlayerDataTimeXml time)
	{
		return new System.DateTime(time.Year,time.Month,time.Day,time.Hour, time.Minutes, time.Seconds);
	}
}
