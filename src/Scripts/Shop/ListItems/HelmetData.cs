/*
 * Adds two sprite colours and a gender tag to the shop item record; the helmet loader fills these
 * from each helmet_N section, so the constructor defaults matter only for records built elsewhere.
 */
using UnityEngine;


public class HelmetData : ItemData
{
    //Zorientowane na kolory w Sprite
    protected Color _a_colour;
    protected Color _b_colour;


    //Do wybierania właściwego na podstawie płci
    string _gender;

    //Konstruktor domyślny
    public HelmetData() : base()
    {
        // The two colours start different, white for a and black for b, and gender starts as "m",
        // the same fallback the loader uses.
        a_colour = Color.white;
        b_colour = Color.black;
        _gender = "m";
    }


    public Color a_colour
    {
        get
        {
            return _a_colour;
        }

        set
        {
            _a_colour = value;
        }
    }

    public Color b_colour
    {
        get
        {
            return _b_colour;
        }

        set
        {
            _b_colour = value;
        }
    }

    public string gender
    {
        get
        {
            return _gender;
        }

        set
        {
            _gender = value;
        }
    }
}
