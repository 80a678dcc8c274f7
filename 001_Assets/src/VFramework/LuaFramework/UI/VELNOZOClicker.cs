namespace VELNOZO
{
    // The clicker that VELNOZOWidgetBase.SetClickerEvent finds by this name: VELNOZOImageClicker's down/click/up/exit events.
    public class VELNOZOClicker : VELNOZOImageClicker
    {
    }
}
