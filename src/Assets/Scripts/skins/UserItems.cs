/*
 * Lists the skin ids the player owns per SkinParts slot; a new record owns id 1 in each, and
 * buying adds an id only once.
 */
using System.Collections.Generic;

//Kupione skiny gracza, nowy gracz ma tylko te które nosi
[System.Serializable]
public class UserItems
{
    public List<int> helmets = new List<int> { 1 };
    public List<int> torsos = new List<int> { 1 };
    public List<int> foots = new List<int> { 1 };

    public bool isSkinPartPurchased(int skinId, SkinParts skinPart)
    {
        return getItems(skinPart).Contains(skinId);
    }

    public void buyItem(int skinId, SkinParts skinPart)
    {
        if (!isSkinPartPurchased(skinId, skinPart))
        {
            getItems(skinPart).Add(skinId);
        }
    }

    private List<int> getItems(SkinParts skinPart)
    {
        switch (skinPart)
        {
            case SkinParts.Helmet:
                return helmets;
            case SkinParts.Torso:
                return torsos;
            // Anything other than Helmet or Torso, Foot included, uses the foot list.
            default:
                return foots;
        }
    }
}
