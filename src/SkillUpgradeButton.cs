using UnityEngine;



#if UNITY_STANDALONE
using Thread = System.Threading.Thread;
#endif



public class SkillUpgradeButton : MonoBehaviour
{
    private SkillKind skillKind;
    public UILabel Changes;
    public UILabel Descr;
    public UILabel Lvl;
    public GameObject LvlUpSprite;
    public UILabel Name;
    public UITexture Texture;
    private SessionPlayer sessionPlayer;
    private SkillPickPanel skillPickPanel;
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

        currentLevel = (int)sessionPlayer.CurrentHeroSkillLevel[skillKind];
        maxLevel = ExpSetup.Skills[skillKind].MaxLevel;

        Name.text = Localization.Localize(skillKind.ToString());
        Descr.text = Localization.Localize("HeroStat" + skillKind);

        if (currentLevel < maxLevel)
        {
            if (sessionPlayer.CurrentSkillPoints > 0)
            {
                SetDefaultDesign();
            }
            else
            {
                SetNoPointsDesign();
            }
        }
        else
        {
            SetMaxDesign();
        }
    }

    private void SetMaxDesign()
    {
        NGUITools.SetActive(LvlUpSprite, false);

        Changes.text = "[FFFF00]" + sessionPlayer.GetSkillValue(skillKind, 0) + "[-]";
        Lvl.text = "[star] [FFFF00]" + currentLevel + "/" + maxLevel + "[-] [star]";

        this.transform.collider.enabled = false;
        Name.color = new Color(1.0f, 1.0f, 0.0f);
    }

    private void SetDefaultDesign()
    {
        NGUITools.SetActive(LvlUpSprite, true);

        Changes.text = "+" + Mathf.Round((sessionPlayer.GetSkillValue(skillKind, 1) - sessionPlayer.GetSkillValue(skillKind, 0)) / sessionPlayer.GetSkillValue(skillKind, 0) * 100) + "%";
        Lvl.text = currentLevel + "/" + maxLevel;
        this.transform.collider.enabled = true;
    }

    private void SetNoPointsDesign()
    {
        NGUITools.SetActive(LvlUpSprite, false);

        Changes.text = "[FF0000]+" + Mathf.Round((sessionPlayer.GetSkillValue(skillKind, 1) - sessionPlayer.GetSkillValue(skillKind, 0)) / sessionPlayer.GetSkillValue(skillKind, 0) * 100) + "%[-]";
        Lvl.text = currentLevel + "/" + maxLevel;
        Lvl.color = new Color(1.0f, 0.0f, 0.0f);

        this.transform.collider.enabled = false;

    }

    public void Activate(GameObject go)
    {
        sessionPlayer.UpgradeSkill(skillKind);

        currentLevel = (int)sessionPlayer.CurrentHeroSkillLevel[skillKind];
        maxLevel = ExpSetup.Skills[skillKind].MaxLevel;

        Changes.text = "[FFFF00]" + sessionPlayer.GetSkillValue(skillKind, 0) + "[-]";
        Lvl.text = "[FFFF00]" + currentLevel + "[-]/" + maxLevel;

        this.transform.collider.enabled = false;

        if (sessionPlayer.CurrentSkillPoints > 0)
        {
            skillPickPanel.ReDrawSkills();
        }
        else
        {
            TerminateUp();
            skillPickPanel.Disable(this);
        }
    }

    public void SetPositionIndex(int i)
    {
        transform.localPosition = new Vector3(300 * (i % 3) - 300, 0, -10);
    }

    public void SetSessionPlayer(SessionPlayer player)
    {
        sessionPlayer = player;
    }

    public void SetPanel(SkillPickPanel panel)
    {
        skillPickPanel = panel;
    }

    public void TerminateUp()
    {
        TweenScale.Begin(Lvl.gameObject, 0.7f, new Vector3(40, 40, 0));
        TweenPosition.Begin(gameObject, 0.7f, new Vector3(this.transform.localPosition.x, this.transform.localPosition.y + 100, this.transform.localPosition.z - 100));
        TweenAlpha.Begin(gameObject, 0.7f, 0);

        Destroy(gameObject, 0.7f);
        skillPickPanel.Terminate(this, 0.7f);
    }

    public void TerminateDown(float terminateTime)
    {
        TweenAlpha.Begin(gameObject, terminateTime, 0);
        Destroy(gameObject, terminateTime);
    }

    public void Disable()
    {
        TweenAlpha.Begin(gameObject, 0.0f, 0.7f);
        this.transform.collider.enabled = false;
    }

    public void Enable()
    {
        if (currentLevel < maxLevel)
        {
            if (sessionPlayer.CurrentSkillPoints > 0)
            {
                TweenAlpha.Begin(gameObject, 0.3f, 1f);
                this.transform.collider.enabled = true;
            }
        }
    }
}
