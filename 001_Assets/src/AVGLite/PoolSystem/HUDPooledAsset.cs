namespace PoolSystem
{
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
