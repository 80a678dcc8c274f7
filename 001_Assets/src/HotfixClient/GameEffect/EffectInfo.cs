/*
 * An empty subclass that lets effect code use the effectconfig config data under the EffectInfo
 * name.
 */
namespace GameEffects
{
	public class EffectInfo : ConfigData.effectconfig
	{
    }
}
