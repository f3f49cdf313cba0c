using UnityEngine;


//Informacje o skinie

[System.Serializable]
public class ItemData
{
    //Identyfikator
    public int id;
    //Rodzaj obrazka
    public string image;
    //Cena
    public int price;

    public ItemData()
    {
        // -1 is also the loader's fallback when an id key is missing.
        id = -1;
        image = string.Empty;
        price = 0;
    }
	
}
