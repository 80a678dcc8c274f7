/*
 * Click callback types, each taking the clicked combo item.
 */
namespace VELNOZO
{
    public delegate void OnComboMainItemClickDelegate(VELNOZOComboMainItem item);

    public delegate void OnComboSubItemClickDelegate(VELNOZOComboSubItem item);
}
