/*
 * Drives one NGUI button in the ability bar that either researches a monster or spell kind or,
 * once a Spell is assigned, casts, queues or cancels it. The buttonType setter picks the shortcut
 * key base and the research cost, SetAbilityIndex then builds the cInput key name and label, and
 * UpdateButton or AssignSpell decide the SpellState that SetState turns into sprites, lock icon
 * and enabled input. After AssignSpell the button is the spell's listener, so SpellStateChanged
 * keeps the queue and in-process indicators in step. NotifyResourcesGathered recolors the border
 * and price labels against the local player's resources. Activation comes from clicks, key presses
 * in ProcessInput, or a held press replayed each frame in Update.
 */
using UnityEngine;
using System.Collections.Generic;

public class AbilityButton : MonoBehaviour,ISpellListener {
    const bool AutoDropQueueonLacking=false;
    public UIFilledSprite UIprogress;
    public UILabel loadingLabel;
    public UISprite Texture;
    public UISprite Lock;
    public UISlicedSprite border;
    public GameObject  QueueIcon;
    public GameObject  SpellProcessIndicator;
    public GameObject Price;
    public GameObject ShortCutPanel;
    internal GameObject Crystal;
    internal GameObject Wood;
    internal GameObject Energy;
    internal GameObject Gold;
    internal UILabel PriceCrystal;
    internal UILabel PriceWood;
    internal UILabel PriceEnergy;
    internal UILabel PriceGold;

    internal UILabel ShortCut;
    
    internal Spell spell;
    SpellState spellState;
    ButtonType _buttonType;

    public SpellKind spellKind;
    public MonsterKind monsterKind;
  
    int abilityIndex;
    int keyoffset;
	
    bool pressed;
    
    string keyName;

    bool resourceLacking;

    /// <summary>
    /// Holds the research cost until AssignSpell replaces it with the spell's cast cost.
    /// </summary>
    GameResources _Cost;

    /// <summary>
    /// Setting Cost hides all four resource rows, then shows one row per nonzero entry at y 0, 19,
    /// 38 and so on, in enumeration order. For example, a cost of Wood 50, Gold 0, Crystal 20
    /// enumerated in that order puts Wood at y 0 and Crystal at y 19, and Gold stays hidden. It
    /// uses the row objects found in Awake, so it must not run before Awake.
    /// </summary>
    GameResources Cost
    {
        get
        {
            return _Cost;
        }
        set
        {
            _Cost = value;

            NGUITools.SetActive(Gold, false);
            NGUITools.SetActive(Wood, false);
            NGUITools.SetActive(Crystal, false);
            NGUITools.SetActive(Energy, false);

            int i = 0;
            foreach (var kvp in _Cost)
            {
                if (kvp.Value != 0)
                {
                    GameObject resObject;
                    UILabel priceText;
                    switch (kvp.Key)
                    {
                        case ResourceType.Wood:
                            priceText =  PriceWood;
                            resObject = Wood;
                            break;
                        case ResourceType.Crystal:
                            priceText = PriceCrystal;
                            resObject = Crystal;
                            break;
                        case ResourceType.Gold :
                            priceText = PriceGold;
                            resObject = Gold;
                            break;
                        // Energy and any other resource type share the Energy row.
                        default:
                            priceText = PriceEnergy;
                            resObject = Energy;
                            break;
                    }
                    priceText.text = _Cost[kvp.Key].ToString();
                    resObject.transform.localPosition = new Vector2(0,i*19);
                    NGUITools.SetActive(resObject.gameObject, true);
                    i++;
                }                                
            }
        }
    }

    /// <summary>
    /// Builds keyName, the cInput action that ProcessInput polls, as Spell or Unit plus the
    /// one-based index, and builds the label from keyoffset + abilityIndex. keyoffset comes from
    /// the buttonType setter, so that setter should run before SetAbilityIndex. For a monster
    /// button at index 2 the key is KeyCode.F1 + 2, which is F3, and the label reads F3.
    /// </summary>
    void SetShortcutLabel() {      
      if (spellKind != SpellKind.None)
      {
          keyName = string.Format("Spell{0}",abilityIndex+1);
      }
      else
      {
          keyName = string.Format("Unit{0}", abilityIndex + 1);
      }

      // With keyoffset Alpha1 (set for spells) and index 0 the result is KeyCode.Alpha1, which the
      // check below shows as "1".
      KeyCode key = (KeyCode)(keyoffset + abilityIndex);
      string value = key.ToString();

      // Digit keys are shown as their bare number; any other key keeps its KeyCode name.
      if (key <= KeyCode.Alpha9 && key >= KeyCode.Alpha0)
      {
          value = ((int)key - (int)KeyCode.Alpha0).ToString(); //numbers - remove alpha, keep number 
      }
        
      ShortCut.text = value;
      // The panel starts hidden; EnableShortcut shows it only in states past Unlocked and only
      // when the GUI option is on.
      NGUITools.SetActive(ShortCutPanel, false);
    }

    /// <summary>
    /// The tooltip text is the two enum names side by side; show is false when it should go away.
    /// </summary>
    void OnTooltip(bool show)
    {
        if (show)
        {
            UITooltip.ShowText(spellKind.ToString() + " " + monsterKind.ToString());
        }
        else
        {
            UITooltip.ShowText(null);
        }
    }

    /// <summary>
    /// Shows the panel only when shortcuts are turned on in the GUI; otherwise the panel keeps its
    /// current visibility.
    /// </summary>
    void EnableShortcut() {
      if (The.gameLogic != null && The.gameLogic.gui.ShowShortcuts)
      {
          NGUITools.SetActive(ShortCutPanel, true);
      }
    }

    void DisableShortcut() {      
      NGUITools.SetActive(ShortCutPanel, false);
    }

    /// <summary>
    /// Finds the shortcut label and the four price rows by child name, which the Cost setter and
    /// SetLackOfResources rely on. It then starts hidden and Locked and registers with the GUI's
    /// abilityButtons list. SetState(Locked) here ends in NotifyResourcesGathered, which does
    /// nothing because no spell is set and the state is not Researched.
    /// </summary>
    void Awake()
    {
        ResetCooldown();
        ShortCut = ShortCutPanel.transform.FindChild("Keycode").GetComponent<UILabel>();

        Crystal = Price.transform.FindChild("Crystal").gameObject;
        Wood = Price.transform.FindChild("Wood").gameObject;
        Energy = Price.transform.FindChild("Energy").gameObject;
        Gold = Price.transform.FindChild("Gold").gameObject;

        PriceCrystal = Crystal.transform.FindChild("Label").GetComponent<UILabel>();
        PriceWood = Wood.transform.FindChild("Label").GetComponent<UILabel>();
        PriceEnergy = Energy.transform.FindChild("Label").GetComponent<UILabel>();
        PriceGold = Gold.transform.FindChild("Label").GetComponent<UILabel>();
                
        Price.SetActive(false);
        NGUITools.SetActive(Lock.gameObject, false);
        SetState(SpellState.Locked);

        The.gameLogic.gui.abilityButtons.Add(this);
    }

    /// <summary>
    /// Setting the type chooses the shortcut base (F1 for monsters, Alpha1 for spells and specials)
    /// and loads the matching research cost into Cost. monsterKind or spellKind must already be set
    /// when this runs.
    /// </summary>
    public ButtonType buttonType
    {
        get
        {
            return _buttonType;
        }
        set
        {
            _buttonType = value;

            switch (_buttonType)
            {
                case ButtonType.Monster:
                    keyoffset = (int)KeyCode.F1;
                    Cost = MonstersSetup.GetMonsterConfig(monsterKind).ResearchCost;
                    break;
                case ButtonType.Spell:
                case ButtonType.Special:
                    Cost = SpellsSetup.GetSpellConfig(spellKind).ResearchCost;
                    keyoffset = (int)KeyCode.Alpha1;
                    break;
            }
        }
    }

    /// <summary>
    /// An assigned spell takes precedence over research. A queued spell is cancelled if
    /// OnManualDequeue agrees; otherwise a cast is tried when the spell has no caster or the
    /// caster's AI is enabled, and the queue or in-process indicator is shown from the result.
    /// Without a spell, a monster or spell kind is researched when allowed, which charges the cost
    /// and adds a price animation and a statistics entry. When research is not allowed, the player
    /// is told why.
    /// </summary>
    public void Activate(GameObject go)
    {
        if (The.ui.GuiElementIsBlocked(go))
            return;

        if (spell != null)
        {
            // OnManualDequeue runs only for queued spells; if it refuses, control falls through to
            // the cast attempt below.
            if (spell.IsInQueue && spell.OnManualDequeue())  // already there - cancel
            {
                The.ui.CancelSpell(spell);
                HideQueue();
            }
            else if (spell.caster == null || spell.caster.ai.enabled)  // allowed to queue
            {
                if (The.ui.TryCastSpell(spell))
                {
                    if (spell.IsInQueue)
                    {
                        ShowQueue();
                    }
                    else if (spell.IsCasting())
                    {
                        ShowSpellInProcess();
                    }
                }
            }
        }
        else if (monsterKind != MonsterKind.None)
        {
            if (The.Players.Local.IsUnlocked(monsterKind) && The.Players.Local.IsInResearchedTier(monsterKind))
            {
                if (The.Players.Local.ResearchMonster(monsterKind, true))
                {
                    MonsterConfig m = MonstersSetup.GetMonsterConfig(monsterKind);

                    AnimatePrice(m.ResearchCost);

                    StatisticCollector.Researched(monsterKind.ToString(),Player.Human);
                }
            }
            else
            {
                // A kind that is neither unlocked nor unlockable gets no message at all.
                if (!The.Players.Local.IsUnlocked(monsterKind))
                {
                    if (The.Players.Local.IsCanUnlock(monsterKind))
                    {
                        The.gameLogic.gui.SetGoalTemp(Localization.Localize("MustUnlockUnit"), true);
                        // The popup calls OnUnlockUnitOrSpell back, so this button refreshes after
                        // an unlock.
                        GuiBase.ShowSmallUnitPopup(null, monsterKind, OnUnlockUnitOrSpell);
                    }
                }
                else if (!The.Players.Local.IsInResearchedTier(monsterKind))
                {
                    The.gameLogic.gui.SetGoalTemp(Localization.Localize("MustResearchUnit"), true);
                    if (The.gameLogic.gui.tierButton != null)
                    {
                        The.gameLogic.gui.tierButton.Bounce();
                    }
                }
            }
        }
        else if (spellKind != SpellKind.None)
        {
            // Unlike monsters, the spell path asks one combined availability question instead of
            // testing unlock and tier separately.
            if (The.Players.Local.IsAvailableForResearch(spellKind))
            {
                if (The.Players.Local.ResearchSpell(spellKind, true))
                {
                    // The animated cost comes from PrefabLibrary here, while the buttonType setter
                    // and NotifyResourcesGathered read SpellsSetup.
                    SpellConfig s = PrefabLibrary.GetSpellConfig(spellKind);

                    AnimatePrice(s.ResearchCost);

                    StatisticCollector.Researched(spellKind.ToString(),Player.Human);
                }
            }
            else
            {
                // failed to research, check why.
                if (!The.Players.Local.IsUnlocked(spellKind))
                {
                    if (The.Players.Local.IsCanUnlock(spellKind))
                    {
                        The.gameLogic.gui.SetGoalTemp(Localization.Localize("MustUnlockSpell"), true);
                        GuiBase.ShowSmallSpellPopup(null, spellKind, OnUnlockUnitOrSpell);
                    }
                }
                else if (!The.Players.Local.IsSpellResearched(spellKind))
                {
                    The.gameLogic.gui.SetGoalTemp(Localization.Localize("MustResearchSpell"), true);
                    if (The.gameLogic.gui.tierButton != null)
                    {
                        The.gameLogic.gui.tierButton.Bounce();
                    }
                }
            }
        }
    }

    /// <summary>
    /// Hands the cost and this button's world position to the GUI's price animation.
    /// </summary>
    public void AnimatePrice(GameResources cost)
    {
        The.gameLogic.gui.AnimatePrice(cost, 200, transform.position);
    }

    /// <summary>
    /// Called from Update while the spell cools down; fillPercent goes straight to the NGUI fill
    /// amount, so it is expected in 0..1.
    /// </summary>
    public void UpdateCooldownPercent(float fillPercent, int secondsLeft)
    {
        UIprogress.fillAmount = fillPercent;
        loadingLabel.text = secondsLeft.ToString();
    }

    public void ShowSpellInProcess()
    {
        NGUITools.SetActive(SpellProcessIndicator, true);
    }

    public void HideSpellInProcess()
    {
        NGUITools.SetActive(SpellProcessIndicator, false);
    }

	public void HideQueue()
	{
        NGUITools.SetActive(QueueIcon, false);
	}
	
	/// <summary>
	/// Empties the fill and the seconds label; Awake also uses this to set the starting look.
	/// </summary>
	public void ResetCooldown()
	{
		UIprogress.fillAmount = 0.0f;
        loadingLabel.text = string.Empty;
	}
	
	public void ShowQueue()
	{
        NGUITools.SetActive(QueueIcon, true);
	}

    /// <summary>
    /// Also re-enables the collider, while DisableButton leaves the collider on and only turns off
    /// UIButton and UIButtonScale.
    /// </summary>
    void EnableButton(){
        collider.enabled = true;
        GetComponent<UIButton>().enabled = true;
        GetComponent<UIButtonScale>().enabled = true;
    }

    void DisableButton(){
        GetComponent<UIButton>().enabled = false;
        GetComponent<UIButtonScale>().enabled = false;
    }

    /// <summary>
    /// Every call first clears both indicators and re-enables input, so each case only adds what
    /// differs. Locked disables input, and Unlocked shows the lock over a disabled-style icon.
    /// Researched hides the lock and shows the shortcut but keeps the disabled-style icon, while
    /// Researching and all other states show the normal icon. A monster without a prefab config is
    /// demoted to Locked by a recursive call. Ends with NotifyResourcesGathered so the colors match
    /// the new state.
    /// </summary>
    public void SetState(SpellState spellState)
    {
        this.spellState = spellState;

        HideSpellInProcess();
        HideQueue();
        EnableButton();

        switch (spellState)
        {
            case SpellState.Locked:

                Texture.spriteName = "locked-unit";

                NGUITools.SetActive(QueueIcon, false);
                NGUITools.SetActive(ShortCutPanel, false);
                
                DisableButton(); 
                DisableShortcut();
                break;
            case SpellState.Unlocked:                
                if(monsterKind != MonsterKind.None){
                    Texture.spriteName = monsterKind.ToString().ToLower()+ "-disabled-monster-icon90";                    
                    // The recursive call already ran NotifyResourcesGathered, hence return instead
                    // of break.
                    if (PrefabLibrary.GetMonsterPrefabConfig(monsterKind, false) == null)
                    {
                        SetState(SpellState.Locked);
                        return;
                    }
                }else
                if(spellKind != SpellKind.None){
                    Texture.spriteName = spellKind.ToString().ToLower()+ "-disabled-spell-icon90";
                }

                NGUITools.SetActive(Lock.gameObject, true);

                DisableShortcut();
                break;
            case SpellState.Researched:
                NGUITools.SetActive(Lock.gameObject, false);
                EnableShortcut();


                if (monsterKind != MonsterKind.None)
                {
                    Texture.spriteName = monsterKind.ToString().ToLower() + "-disabled-monster-icon90";
                    if (PrefabLibrary.GetMonsterPrefabConfig(monsterKind, false) == null)
                    {
                        SetState(SpellState.Locked);
                        return;
                    }
                }
                else
                    if (spellKind != SpellKind.None)
                    {
                        Texture.spriteName = spellKind.ToString().ToLower() + "-disabled-spell-icon90";
                    }
          
                break;
            case SpellState.Researching:
                NGUITools.SetActive(Lock.gameObject, false);
                EnableShortcut();

                if (monsterKind != MonsterKind.None)
                {
                    Texture.spriteName = Utils.GetSpriteName (monsterKind, "icon90");
                }
                else
                    if (spellKind != SpellKind.None)
                    {
                        Texture.spriteName = Utils.GetSpriteName (spellKind, "icon90");
                    }
                break;
            // Here the icon follows the assigned spell's own kind, not the spellKind field, and
            // stays unchanged when no spell is set.
            default:
                NGUITools.SetActive(Lock.gameObject, false);
                EnableShortcut();

                if (monsterKind != MonsterKind.None)
                {
                    Texture.spriteName = Utils.GetSpriteName (monsterKind, "icon90");
                }
                else
                    if (spell!=null)
                    {
                        Texture.spriteName = Utils.GetSpriteName (spell.spellKind, "icon90");
                    }
                break;
        }
        NotifyResourcesGathered();
    }

    #region ISpellListener implementation

    /// <summary>
    /// Receives transitions from the spell given to AssignSpell; it reads spell at the end, so it
    /// relies on one being assigned.
    /// </summary>
    public void SpellStateChanged(SpellState oldState, SpellState newState)
    {
        switch (newState)
        {
            case SpellState.Idle:
                // The in-process indicator stays on while the UI still waits for a spell target
                // and goes off otherwise. Then the cooldown display is cleared and affordability
                // is checked again.
                if (The.ui.uiStatus.state == UIState.WaitForSpellTarget)
                {
					ShowSpellInProcess();
                }
                else
                {
                    HideSpellInProcess();
                }
                ResetCooldown();
                NotifyResourcesGathered();
                break;
            case SpellState.Casting:
                ShowSpellInProcess();
                break;
            case SpellState.Cooldown:
                HideSpellInProcess();
                break;
        }

        // Every transition, including states not handled above, resyncs the queue icon.
        if (spell.IsInQueue)
        {
            ShowQueue();
        }
        else
        {
            HideQueue();
        }
    }

    public void SetSpellStage(int stage)
    {

    }


    #endregion

    /// <summary>
    /// Callback for the unlock popups opened in Activate: refreshes the player's unlock data, then
    /// the tier button level, then this button's state.
    /// </summary>
    public void OnUnlockUnitOrSpell()
    {
        The.Players.Local.UpdateUnlocked();
		Debug.Log(The.gameLogic.gui.tierButton);
        The.gameLogic.gui.tierButton.UpdateButtonLevel();
        UpdateButton();
    }

    /// <summary>
    /// Special buttons are left as they are.
    /// </summary>
    public void UpdateButton()
    {
        switch (buttonType)
        {
            case ButtonType.Monster:
                UpdateUnitButton(monsterKind);
             break;

            case ButtonType.Spell:
                UpdateSpellButton(spellKind);
                break;

            case ButtonType.Special:
                break;
        }
    }

    /// <summary>
    /// Precedence: a hero spell found for the kind is assigned and decides the state. After that,
    /// research availability wins over an assigned spell's state, then comes unlocked, and
    /// otherwise Locked. The hero lookup happens only while no spell is set and the player has a
    /// hero.
    /// </summary>
    void UpdateSpellButton(SpellKind aSpellkind)
    {
		// absolutely important to look it up first!
		if (spell == null && The.Players.Local.Hero != null)
		{
                Spell heroSpell = The.Players.Local.Hero.SpellContainer.Get(aSpellkind);
			if (heroSpell != null)
			{
				AssignSpell( heroSpell );
				return;
			}
		}

        // Available for research shows as Researched, the state in which NotifyResourcesGathered
        // checks the research cost.
        if (The.Players.Local.IsAvailableForResearch(aSpellkind))
        {
            SetState(SpellState.Researched);
        }
        else if (spell != null)
        {
            SetState(spell.spellState);
        }
        else if (The.Players.Local.IsUnlocked(aSpellkind))
        {
            SetState(SpellState.Unlocked);
        }
        else
        {
            SetState(SpellState.Locked);
        }
    }

    /// <summary>
    /// Without a spell, looks for a matching build spell in the local player's UnitBuildContainer
    /// and adopts it. Failing that, it sets Researched, Unlocked or Locked from unlock and tier
    /// state. With a spell, it only checks that the container still holds it and falls back to
    /// Unlocked, keeping the reference, if not; otherwise the state is left to SpellStateChanged.
    /// </summary>
    void UpdateUnitButton(MonsterKind aMonsterKind)
    {
        if (spell == null)
        {
            foreach (var currentSpell in The.Players.Local.UnitBuildContainer.allSpells)
            {
                // The cast requires every entry of allSpells to be a UnitBuildSpell.
                UnitBuildSpell unitSpell = (UnitBuildSpell) currentSpell;
                if (unitSpell.monsterKind == aMonsterKind)
                {
                    AssignSpell(currentSpell);
                    return;
                }
            }


            if(The.Players.Local.IsUnlocked(monsterKind) && The.Players.Local.IsInResearchedTier(aMonsterKind))
            {
                SetState(SpellState.Researched);
                return;
            }
            if(The.Players.Local.IsUnlocked(monsterKind)){
                SetState(SpellState.Unlocked);
            }
            else{
                SetState(SpellState.Locked);
            }
        }
        else
        {
            if (!The.Players.Local.UnitBuildContainer.allSpells.Contains(spell))
            {
                SetState(SpellState.Unlocked);
                return;
            }
        }        
    }

    /// <summary>
    /// Monster buttons match only UnitBuildSpells of the same monster kind, and any other spell
    /// reaches the final false. Spell and special buttons compare spellKind.
    /// </summary>
    internal bool MatchSpell(Spell spell)
    {
        switch (buttonType)
        {
            case ButtonType.Monster:
                {
                    var unitS = spell as UnitBuildSpell;
                    if (unitS!=null)
                    {
                       return unitS.monsterKind == monsterKind;
                    }
                    else
                    {
                        break;
                    }
                }
            case ButtonType.Spell:
            case ButtonType.Special:
                return spell.spellKind == spellKind;
            default:
                break;
        }
        return false;
    }



    /// <summary>
    /// Registering as listener routes later state changes to SpellStateChanged. Cost switches from
    /// the research cost to the cast cost, so the price rows shown match the cost that
    /// NotifyResourcesGathered checks.
    /// </summary>
    public void AssignSpell(Spell theSpell)
    {
        this.spell = theSpell;
        spell.listener = this;
        Cost = spell.CastCost;
        SetState(theSpell.spellState);
    }

    /// <summary>
    /// With a spell, compares its cast cost against the local player's resources for its caster,
    /// except while Locked. Without one, only the Researched state is checked, against the monster
    /// or spell research cost with no caster; Special buttons and other states leave the colors as
    /// they were. Each check passes a fresh set whose contents SetLackOfResources reads to mark
    /// single labels.
    /// </summary>
    public void NotifyResourcesGathered()
    {        
        if(spell!=null){
           
            HashSet<ResourceType> lackingRes = new HashSet<ResourceType>();
            
            if (spellState!=SpellState.Locked)
            {
                if (!The.Players.Local.Fits(spell.CastCost, spell.caster, lackingRes))
                {
                    SetLackOfResources(true,lackingRes,spell.CastCost);
                }
                else
                {
                    SetLackOfResources(false, lackingRes, spell.CastCost);
                }
            }
            return;
        }
        if (spellState == SpellState.Researched)
        {
            switch (_buttonType)
            {
                case ButtonType.Monster:
                    HashSet<ResourceType> lackingRes = new HashSet<ResourceType>();

                    if (!The.Players.Local.Fits(MonstersSetup.GetMonsterConfig(monsterKind).ResearchCost, null, lackingRes))
                    {
                        SetLackOfResources(true,lackingRes, MonstersSetup.GetMonsterConfig(monsterKind).ResearchCost);
                    }
                    else
                    {
                        SetLackOfResources(false,lackingRes, MonstersSetup.GetMonsterConfig(monsterKind).ResearchCost);
                    }
                    break;

                case ButtonType.Spell:
                    HashSet<ResourceType> lacking = new HashSet<ResourceType>();

                    if (!The.Players.Local.Fits(SpellsSetup.GetSpellConfig(spellKind).ResearchCost, null, lacking))
                    {
                        SetLackOfResources(true,lacking, SpellsSetup.GetSpellConfig(spellKind).ResearchCost);
                    }
                    else
                    {
                        SetLackOfResources(false,lacking, SpellsSetup.GetSpellConfig(spellKind).ResearchCost);
                    }
                    break;
            }
        }
    }

    /// <summary>
    /// Colors the border red when something is lacking and white otherwise, resets all price labels
    /// to green and turns the lacking ones red. The resourceLacking parameter shadows the field, so
    /// the later assignment only changes how the price panel is toggled. With alwaysShow at its
    /// default of true, as in every call here, the price panel is always shown.
    /// </summary>
    void SetLackOfResources(bool resourceLacking, HashSet<ResourceType> lackingRes, GameResources cost, bool alwaysShow = true)
    {
        this.resourceLacking = resourceLacking;

        if (this.resourceLacking)
        {
            border.color = new Color(1, 0, 0);
        }
        else
        {
            border.color = new Color(1, 1, 1);
        }

        var green = new Color(0f,1f,0f);
        PriceCrystal.color  = green;
        PriceWood.color  = green;
        PriceEnergy.color = green;
        PriceGold.color = green;

        foreach (var item in lackingRes)
        {
            switch (item)
            {
                case ResourceType.Crystal:                    
                    PriceCrystal.color = new Color(1,0,0);
                    break;
                case ResourceType.Wood:
                    PriceWood.color = new Color(1, 0, 0);
                    break;
                case ResourceType.Energy:
                    PriceEnergy.color = new Color(1, 0, 0);
                    break;
                case ResourceType.Gold:
                    PriceGold.color = new Color(1, 0, 0);
                    break;
            }
        }

        // && binds tighter than ||, so this reads as (gold cost above zero) or alwaysShow.
        if (cost.ContainsKey(ResourceType.Gold) && cost[ResourceType.Gold]>0 || alwaysShow)
        {
            resourceLacking = true;
        }

        Price.SetActive(resourceLacking);     
    }

    /// <summary>
    /// Stores the zero-based slot and rebuilds keyName and the shortcut label from it.
    /// </summary>
    public void SetAbilityIndex(int index)
    {
        abilityIndex = index;
        SetShortcutLabel();
    }

    public bool MatchSpellKind(SpellKind spellKind)
    {
        return this.spellKind == spellKind;
    }

    public bool MatchMonsterKind(MonsterKind monster)
    {
        return monster == this.monsterKind;
    }

    /// <summary>
    /// Drops the spell reference and locks the button. NotifyResourcesGathered then sees no spell
    /// and a Locked state, so resource checks stop.
    /// </summary>
    public void RemovedSpell(Spell theSpell)
    {
        spell = null;
        SetState(SpellState.Locked);
    }


    /// <summary>
    /// Keyboard input is ignored during cinematics. While the spell cools down, the progress
    /// display is refreshed each frame; otherwise a held touch press (pressed, which is set only
    /// for Stationary spells) runs Activate again every frame.
    /// </summary>
    void Update()
    {
        if(!The.gameLogic.gui.cinematic.cinematicEnabled)
            ProcessInput();


        if (spell != null)
        {
            if (spell.spellState == SpellState.Cooldown)
            {
	            UpdateCooldownPercent(spell.GetCooldownPercent(), spell.GetCooldownSeconds());
            }
			else if (pressed)
			{
				Activate(gameObject);
			}
        }
    }

    /// <summary>
    /// Began and Ended spells, and buttons without a spell, fire once on key down, while Stationary
    /// spells fire every frame the key is held. Spells with any other touch phase never fire from
    /// the keyboard.
    /// </summary>
    private void ProcessInput()
    {
        if ((cInput.GetKeyDown(keyName) &&
			   (
				spell == null ||
				spell.config.RequiredTouchPhase == TouchPhase.Began ||
				spell.config.RequiredTouchPhase == TouchPhase.Ended
			   )
		    )
			||
            (cInput.GetKey(keyName) &&
				spell != null &&
				spell.config.RequiredTouchPhase == TouchPhase.Stationary
			))
        {
            Activate(gameObject);
        }
    }

    /// <summary>
    /// Same phase rule as ProcessInput, but checked against Unity's Input buttons instead of
    /// cInput.
    /// </summary>
    bool IsSpellButtonDown(string buttonName)
    {
        if (spell != null && spell.config.RequiredTouchPhase == TouchPhase.Stationary)
		{
            return Input.GetButton(buttonName);
        }

        return Input.GetButtonDown(buttonName);
    }

    /// <summary>
    /// Only Stationary spells latch pressed, so Update keeps activating them until
    /// SpellButtonRelease.
    /// </summary>
    public void SpellButtonClick()
    {
        if (spell != null && spell.config.RequiredTouchPhase == TouchPhase.Stationary)
		{
            pressed = true;
        }
    }

    public void SpellButtonRelease()
    {
        pressed = false;
    }

    public override string ToString()
    {
        return string.Format("{0}, Spell: {1}, SpellState: {2}, ButtonType: {3}, SpellKind: {4}, MonsterKind: {5}, AbilityIndex: {6} off{7}", base.ToString(), spell, spellState, buttonType, spellKind, monsterKind, abilityIndex, keyoffset);
    }

    /// <summary>
    /// False whenever no spell is assigned.
    /// </summary>
    public bool IsInQueue()
    {
        if (spell == null)
        {
            return false;
        }
        return spell.IsInQueue;
    }


    /// <summary>
    /// Special behaves like Spell in the buttonType setter and MatchSpell, but UpdateButton skips
    /// it.
    /// </summary>
    public enum ButtonType
    {
        Spell = 0,
        Monster = 1,
        Special = 2
    }
}
