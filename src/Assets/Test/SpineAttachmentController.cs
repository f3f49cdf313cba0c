/*
 * Dresses a Spine skeleton from numeric skin ids. Each body part (helmet, torso, foot) has its own
 * list of slot names, and attachments are named "<id padded to two digits>/<slot>"; helmets also
 * get a gender suffix. Awake caches the SkeletonAnimation, ItemsDataController and
 * UserPreferences, and Start then applies the saved jumper skin. A helmet change also recolours
 * the eye and pupil slots from HelmetData and swaps both eyebrows to gender-prefixed attachments.
 * Ski slots can be cleared, and restored from the saved foot id.
 */
using System.Collections.Generic;
using Spine.Unity;
using Spine.Unity.Modules.AttachmentTools;
using Spine.Unity.Examples;
using Spine;
using UnityEngine;
using UnityEngine.UI;
using System;
using Random = UnityEngine.Random;

public class SpineAttachmentController : MonoBehaviour
{
	[SpineSlot]
	public string testSlot;

	[SpineAttachment(currentSkinOnly:true)]
    public string testAttachment;

    protected SkeletonAnimation skeletonAnimation;

    protected ItemsDataController itemsDataController;
    protected UserPreferences userPreferences;

    void Awake()
    {
        skeletonAnimation = GetComponent<SkeletonAnimation>();

        itemsDataController = FindObjectOfType<ItemsDataController>();
        userPreferences = FindObjectOfType<UserPreferences>(); 
    }

    /// <summary>
    /// These lists decide which slots each part touches. The two ski slots are in both footSlots
    /// and skisSlots, so SetFoot also redresses the skis after DetachSkisAttachments clears them.
    /// </summary>
    List<string> helmetSlots = new List<string>(new string[]{"a_head", "a_neck"});

    List<string> eyesSlots = new List<string>(new string[]{"r_eye_a", "l_eye_a"});

    List<string> pupilSlots = new List<string>(new string[]{"r_eye_b", "l_eye_b"});

    List<string> eyeBrows = new List<string>(new string[]{"l_eyebrow", "r_eyebrow"});

    List<string> footSlots = new List<string>(new string[]{"c_l_foot", "c_l_ski", "c_r_foot", "c_r_ski"});

    List<string> torsoSlots = new List<string>(new string[]{
        "b_torso",
        "b_l_upper_arm",
        "b_l_lower_arm",
        "b_l_hand",
        "b_r_upper_arm",
        "b_r_lower_arm",
        "b_r_hand",

        "b_l_upper_leg",
        "b_l_lower_leg",

        "b_r_upper_leg",
        "b_r_lower_leg"
    });

    List<string> skisSlots = new List<string>(new string[]{"c_l_ski", "c_r_ski"});

    void Start()
    {
        SetCurrentPlayerSkin();
    }

    /// <summary>
    /// Skin part values other than Helmet, Torso and Foot are ignored.
    /// </summary>
    public void SetAttachment(int skinId, SkinParts skinPart) {
		
        switch (skinPart)
        {
            case SkinParts.Helmet:
                SetHelmet(skinId);
                break;
            case SkinParts.Torso:
                SetTorso(skinId);
                break;
            case SkinParts.Foot:
                SetFoot(skinId);
                break;
        }
	}

    protected void SetHelmet(int skinId)
    {
        SetHelmetAttachmentsFromList(skinId, this.helmetSlots);

        SetColoursAndEyebrowsForHelmetSlots(skinId);
    }

    /// <summary>
    /// Recolouring is skipped when there is no ItemsDataController or no HelmetData for the id.
    /// Eyebrow attachments are named prefix plus slot, e.g. "m_l_eyebrow" in slot "l_eyebrow".
    /// </summary>
    protected void SetColoursAndEyebrowsForHelmetSlots(int skinId)
    {
        if (itemsDataController == null)
            return;

        HelmetData helmetData = itemsDataController.GetHelmetData(skinId);
        if (helmetData == null)
            return;

        for (int i = 0; i < eyesSlots.Count; i++)
        {
            skeletonAnimation.skeleton.FindSlot(eyesSlots[i]).SetColor(helmetData.a_colour);
        }

        for (int i = 0; i < pupilSlots.Count; i++)
        {
            skeletonAnimation.skeleton.FindSlot(pupilSlots[i]).SetColor(helmetData.b_colour);
        }

        string eyebrowGenderPrefix = GetGenderEyebrow();
        for (int i = 0; i < eyeBrows.Count; i++)
        {
            string eyebrowName = eyebrowGenderPrefix + eyeBrows[i];
            skeletonAnimation.skeleton.SetAttachment(eyeBrows[i], eyebrowName);
        }

    }

    protected void SetTorso(int skinId)
    {
        SetAttachmentsFromList(skinId, this.torsoSlots);
    }

    protected void SetFoot(int skinId)
    {
        SetAttachmentsFromList(skinId, this.footSlots);
    }

    /// <summary>
    /// Example: skin 3, male, slot "a_head" gives "03/a_head_male". An attachment is only set when
    /// the skeleton finds it; otherwise the slot keeps its current attachment.
    /// </summary>
    protected void SetHelmetAttachmentsFromList(int skinId, List<string> slotNames)
    {
        string offset = GenerateOffset(skinId);

        for (int i = 0; i < slotNames.Count; i++)
        {
            string slotName = slotNames[i];
            string attachmentName = offset + slotName + GetGenderName();

            Attachment attachment = skeletonAnimation.skeleton.GetAttachment(slotName, attachmentName);

            if (attachment != null)
            {
                skeletonAnimation.skeleton.SetAttachment(slotName, attachmentName);
            }
            else
            {
                new UnityEngine.UnassignedReferenceException("Brak attachmentu dla slotu: " + attachmentName);
            }
        }
    }

    /// <summary>
    /// Falls back to "_male" when there is no UserPreferences in the scene.
    /// </summary>
    protected string GetGenderName()
    {
        if (userPreferences == null)
            return "_male";

        if (userPreferences.playerData.playerGender == Globals.GENDER.MALE)
            return "_male";
        else
            return "_female";
    }

    /// <summary>
    /// Same gender rule as GetGenderName, giving the eyebrow prefix "m_" or "f_".
    /// </summary>
    protected string GetGenderEyebrow()
    {
        if (userPreferences == null)
            return "m_";

        if (userPreferences.playerData.playerGender == Globals.GENDER.MALE)
            return "m_";
        else
            return "f_";
    }

    /// <summary>
    /// Same lookup as the helmet version, without the gender suffix. Example: skin 12 and "b_torso"
    /// give "12/b_torso".
    /// </summary>
    protected void SetAttachmentsFromList(int skinId, List<string> slotNames)
    {
        string offset = GenerateOffset(skinId);

        for (int i = 0; i < slotNames.Count; i++)
        {
            string slotName = slotNames[i];
            string attachmentName = offset + slotName;

            Attachment attachment = skeletonAnimation.skeleton.GetAttachment(slotName, attachmentName);

            if (attachment != null)
            {
                skeletonAnimation.skeleton.SetAttachment(slotName, attachmentName);
            }
            else
            {
                new UnityEngine.UnassignedReferenceException("Brak attachmentu dla slotu: " + attachmentName);
            }
        }
    }

    /// <summary>
    /// Single-digit ids are zero-padded: 7 gives "07/" and 15 gives "15/".
    /// </summary>
    protected string GenerateOffset(int skinId)
    {
        if (skinId < 10)
            return "0" + skinId.ToString() + "/";

        return skinId.ToString() + "/";
    }

    /// <summary>
    /// Setting a null attachment leaves each ski slot empty.
    /// </summary>
    public void DetachSkisAttachments()
    {
        for (int i = 0; i < skisSlots.Count; i++)
        {
            DetachAttachment(skisSlots[i]);
        }
    }

    /// <summary>
    /// Reapplies the whole saved foot set, which also refills the ski slots. This path needs
    /// UserPreferences to be present.
    /// </summary>
    public void AttachSkisAttachments()
    {
        int footSkinKey = userPreferences.playerData.jumperData.foot;
        SetFoot(footSkinKey);
    }

    protected void DetachAttachment(string slotName)
    {
        skeletonAnimation.skeleton.SetAttachment(slotName, null);
    }

    /// <summary>
    /// Helmet goes last, so its eye colours and eyebrows are applied after torso and foot.
    /// </summary>
    public void SetSkinSet(int skinId)
    {
        SetFoot(skinId);
        SetTorso(skinId);
        SetHelmet(skinId);
    }

    /// <summary>
    /// Does nothing without UserPreferences. The saved "head" id drives the helmet.
    /// </summary>
    public void SetCurrentPlayerSkin()
    {
        if(userPreferences == null)
            return;

        SetFoot( userPreferences.playerData.jumperData.foot );
        SetTorso( userPreferences.playerData.jumperData.torso );
        SetHelmet( userPreferences.playerData.jumperData.head );
    }
}
