using UnityEngine;



#if UNITY_STANDALONE
using Thread = System.Threading.Thread;
#endif



public class SkillSmallButton : MonoBehaviour
{
    private SkillKind skillKind;
    public UILabel Changes;
    public UILabel Descr;
    public UILabel Lvl;
    public UILabel Name;
    public UITexture Texture;
    private SessionPlayer sessionPlayer;
    private int currentLevel;
    private int maxLevel;

    public void SetSkillKind(SkillKind kind)
    {
        skillKind = kind;
        SetSkillInfo();
    }

    internal void SetSkillInfo()
    {
        Texture.mainTexture = PrefabLibrary.GetFace(skillKind.ToString());

        maxLevel = ExpSetup.Skills[skillKind].MaxLevel;

        Descr.text = Localization.Localize("HeroStat" + skillKind);
        Name.text = Localization.Localize(skillKind.ToString());

        currentLevel = (int)sessionPlayer.CurrentHeroSkillLevel[skillKind];

        Lvl.text = currentLevel + "/" + maxLevel;

        if (currentLevel < maxLevel)
        {
            if (currentLevel > 0)
            {
                SetDefaultDesign();
            }
            else
            {
                SetNotUpgradedDesign();
            }
        }
        else
        {
            SetMaxDesign();
        }
    }

    private void SetMaxDesign()
    {
        Changes.text = string.Format("{0:0.##}", sessionPlayer.GetSkillValue(skillKind, 0));
        Utils.SetState(transform, Utils.NguiButtonState.Hover);
    }

    private void SetDefaultDesign()
    {
        Changes.text = string.Format("{0:0.##}", sessionPlayer.GetSkillValue(skillKind, 0));
        Utils.SetState(transform, Utils.NguiButtonState.Normal);
    }

    private void SetNotUpgradedDesign()
    {
        Changes.text = string.Format("{0:0.##}", sessionPlayer.GetSkillValue(skillKind, 0));
        Utils.SetState(transform, Utils.NguiButtonState.Press);
    }

    public void SetPositionIndex(int i)
    {
        transform.localPosition = new Vector3((i % 4) * 240 - 360, (-i / 4) * 320 + 135, -10);
    }

    public void SetSessionPlayer(SessionPlayer player)
    {
        sessionPlayer = player;
    }
}
