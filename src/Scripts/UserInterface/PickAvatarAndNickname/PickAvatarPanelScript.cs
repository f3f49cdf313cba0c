using UnityEngine;
using UnityEngine.UI;


/// <summary>
/// Fills the scrolling grid with avatar placeholder elements.
/// </summary>
public class PickAvatarPanelScript : MonoBehaviour {

    //We use scroll rect in order to scroll horizontally
    //We utilize only this functionality and experience
    ScrollRect scrollRect;
    Transform gridTransform;

    //Velocity value to clip it all
    float clippingThreshold = 100.0f;

    // Use this for initialization
    void Start () {
        DefineConnections();
        InitializeAvatarsGrid();
    }

    // Update is called once per frame
    void Update () {

        ManageScrolling();
    }

    void ManageScrolling()
    {
        if (Mathf.Abs(scrollRect.velocity.x) < clippingThreshold)
        {

        }
    }

    //Grid - przechowuje miniatury dostępne do zastosowania - makiety obecnie
    void InitializeAvatarsGrid()
    {
        // The count is fixed at ten elements.
        int iconsNumber = 10;

        //We instantiate and assign gameobject to transform
        for(int i = 0; i < iconsNumber; i++)
        {
            GameObject instance = (GameObject)Instantiate(Resources.Load("PickAvatarPanel/PickAvatarGridElement"));
            // SetParent with one argument keeps each element's world position, rotation and scale.
            instance.transform.SetParent(gridTransform);
        }
    }

    private void DefineConnections()
    {
        // The first child is taken as the grid content, so reordering the children changes the
        // target.
        GameObject content = transform.GetChild(0).gameObject;
        gridTransform = content.GetComponent<Transform>();
        scrollRect = GetComponent<ScrollRect>();
    }
}
