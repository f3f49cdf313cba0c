using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Loads the shop skins for torso, feet and helmets from INI text assets once, at Start. Before
/// Start runs, the getters return null.
/// </summary>
public class ItemsDataController : MonoBehaviour
{
	List<ItemData> torsoItems;
	List<ItemData> footsItems;
	List<HelmetData> helmetsItems;

	/// <summary>
	/// Paths are relative to a Resources folder and omit the file extension.
	/// </summary>
	string helmetsFile = "Skins/Helmets";
	string footsFile = "Skins/Skis";
	string torsoFile = "Skins/Suits";

	void Start ()
	{
		//Inicjalizacja pustych list itemsów dla częsci ciała
		torsoItems = new List<ItemData> ();
		footsItems = new List<ItemData> ();
		helmetsItems = new List<HelmetData> ();

		LoadItemsData ();
	}

	protected void LoadItemsData ()
	{
		LoadTorsoItems ();
		LoadFootsItems ();
		LoadHelmentsItems ();
	}

	protected void LoadTorsoItems ()
	{
		//Wczytanie pliku
		TextAsset textAsset = Resources.Load (torsoFile) as TextAsset;

		//Nowy obiekt do parsowania
		INIParser _ini = new INIParser ();
		_ini.Open (textAsset);

		//Iterator
		int i = 1;

		// Sections must be numbered consecutively from torso_1. The first missing number ends the
		// loop, so sections after a gap are never read.
		while (true) {
			//Odczyt danej sekcji
			string sectionName = "torso_" + i.ToString ();

			//Sprawdzenie czy sekcja istnieje - jeżeli nie - skończ pętlę
			if (_ini.IsSectionExists (sectionName) == false) {
				break;
			}
			//Obiekt klasy ItemData
			ItemData item = new ItemData ();
			//Odczytaj wszystkie informacje na jego temat
			item.id = _ini.ReadValue (sectionName, "id", -1);
			// Missing keys fall back to id -1, an empty image and price -1, unlike the ItemData
			// default price of 0.
			item.image = _ini.ReadValue (sectionName, "image", string.Empty);
			item.price = _ini.ReadValue (sectionName, "price", -1);

			//Wrzuć go do listy pozostałych obiektów ubrań na daną część ciała
			torsoItems.Add (item);
			i++;
		}
	}

	protected void LoadFootsItems ()
	{
		//Wczytanie pliku
		TextAsset textAsset = Resources.Load<TextAsset>(footsFile);

		//Nowy obiekt do parsowania
		INIParser _ini = new INIParser ();
		_ini.Open (textAsset);

		//Iterator
		int i = 1;

		// Same rule: foot_1, foot_2 and so on, read until the first missing number.
		while (true) {
			//Odczyt danej sekcji
			string sectionName = "foot_" + i.ToString ();

			//Sprawdzenie czy sekcja istnieje - jeżeli nie - skończ pętlę
			if (_ini.IsSectionExists (sectionName) == false) {
				break;
			}



			//Obiekt klasy ItemData
			ItemData item = new ItemData ();
			//Odczytaj wszystkie informacje na jego temat
			item.id = _ini.ReadValue (sectionName, "id", -1);
			item.image = _ini.ReadValue (sectionName, "image", string.Empty);
			item.price = _ini.ReadValue (sectionName, "price", -1);


			//Wrzuć go do listy pozostałych obiektów ubrań na daną część ciała
			footsItems.Add (item);
			i++;
		}
	}

	protected void LoadHelmentsItems ()
	{


		//Wczytanie pliku
		TextAsset textAsset = Resources.Load<TextAsset>(helmetsFile);


		//Nowy obiekt do parsowania
		INIParser _ini = new INIParser ();
		_ini.Open (textAsset);


		//Iterator
		int i = 1;

		// Same rule: helmet_1, helmet_2 and so on, read until the first missing number.
		while (true) {
			//Odczyt danej sekcji
			string sectionName = "helmet_" + i.ToString ();


			//Sprawdzenie czy sekcja istnieje - jeżeli nie - skończ pętlę
			if (_ini.IsSectionExists (sectionName) == false) {
				break;
			}



			//Obiekt klasy ItemData
			HelmetData item = new HelmetData ();
			//Odczytaj wszystkie informacje na jego temat
			item.id = _ini.ReadValue (sectionName, "id", -1);
			item.image = _ini.ReadValue (sectionName, "image", string.Empty);
			item.price = _ini.ReadValue (sectionName, "price", -1);
			// Gender falls back to "m" when the key is missing.
			item.gender = _ini.ReadValue (sectionName, "gender", "m");

			//odczyt kolorów

			ColorUtility.TryParseHtmlString (_ini.ReadValue (sectionName, "a_colour", "#FFFFFF"), out Color a_colour);
			ColorUtility.TryParseHtmlString (_ini.ReadValue (sectionName, "b_colour", "#FFFFFF"), out Color b_colour);
			// The parse results are assigned even when TryParseHtmlString fails, so an unparsable
			// colour replaces the constructor defaults.
			item.a_colour = a_colour;
			item.b_colour = b_colour;




			//Wrzuć go do listy pozostałych obiektów ubrań na daną część ciała
			helmetsItems.Add (item);
			i++;
		}
	}

	/// <summary>
	/// These getters return the live lists, not copies, so changes made by callers affect later
	/// lookups.
	/// </summary>
	public List<HelmetData> GetHelmetsItems ()
	{
		return helmetsItems;
	}

	public List<ItemData> GetFootsItems ()
	{
		return footsItems;
	}

	public List<ItemData> GetTorsoItems ()
	{
		return torsoItems;
	}



	//Zwraca dane hełmu na postawie indeksu obrazka w atlasie
	public HelmetData GetHelmetData (int skinId)
	{

		// Returns null when no helmet has this id. If ids repeat, the first one in file order
		// wins.
		HelmetData helmetData = helmetsItems.Find (x => x.id == skinId);
		return helmetData;
	}
}
