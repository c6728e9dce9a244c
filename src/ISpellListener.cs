/*
 * Receives spell UI updates: cooldown fill and seconds left, the in-process indicator, queue
 * visibility, price animation, state and stage. SpellStateChanged passes both the old and the new
 * state.
 */
using UnityEngine;

internal interface ISpellListener
{
    void UpdateCooldownPercent(float fillPercent, int secondsLeft);
    void ShowSpellInProcess();
    void HideSpellInProcess();
    void HideQueue();
    void ResetCooldown();
    void ShowQueue();
    void AnimatePrice(GameResources cost);
    void SetState(SpellState spellState);
    void SpellStateChanged(SpellState oldState, SpellState newState);
    void SetSpellStage(int stage);
}
