namespace VELNOZO
{
    public delegate void OnPointerEventDelegate(int clickCount, int itemId, VELNOZOSlotItemBase item);

    public delegate void OnSlotEventDelegate(float x, float y, int clickCount, int itemId, long series, int index, VELNOZOSlotItemBase item);
}
