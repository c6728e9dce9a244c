public class SkirmishHeroAI : HeroAI
{
}
