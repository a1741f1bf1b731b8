/// <summary>
/// Shows itself and opens the held shop panel in ZhaoCai mode, passing refreshes through to it.
/// </summary>
public class ZhaoCaiPanel : UnityEngine.MonoBehaviour
{
	public NewShopPanel NewShopPanel;

	public ZhaoCaiPanel()
	{
	}

	public void Init()
	{
		this.gameObject.SetActive(true);
		this.NewShopPanel.Init(HudShopType.ZhaoCai);
	}

	public void UpdateUI()
	{
		this.NewShopPanel.UpdateUI();
	}

	public void Close()
	{
		// Only hides this object; the shop panel gets no call of its own here.
		this.gameObject.SetActive(false);
	}
}
