namespace PoolSystem
{
    // A pooled HUD element (head-over bars, floating texts). Its parts are switched on and off by
    // bit; bits below m_component_bit_base are kept for the base.
    public class HUDPooledAsset : PooledAsset
    {
        protected const int m_component_bit_base = 1;

        // Shows or hides the whole element (its parts keep their own state).
        public void SetVisible(bool visible)
        {
            gameObject.SetActive(visible);
        }
    }
}
