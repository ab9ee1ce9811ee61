/// <summary>
/// Message box whose material button closes it like OK, then opens the shop panel on its ticket
/// item.
/// </summary>
public class UIEvolutionMaterialMessageBoxController : UIMessageBoxController {
    public void OnEvolutionMaterialClick()
    {
        OnOkClick();
        var controller = SingletonMonoBehaviour<ViewControllerManager>.Instance.CreateViewController("Panel(UIShop)", null, null) as UIItemShopController;
        controller.OnShopTicketItemClick();
    }

}
