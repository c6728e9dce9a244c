/// <summary>
/// Campaign identifiers; CampaignSetup.Campaigns maps each one to its scene prefix, races and
/// levels.
/// </summary>
public enum Campaign
{
    HumanCampaign,
    NatureCampaign,
    AliensCampaign,
    DemoCampaign,
}
