/// <summary>
/// Adds nothing to RecWebBase; every field and behaviour comes from that base.
/// </summary>
public class RecWuGongUpgradeLevel : RecWebBase {

	public RecWuGongUpgradeLevel () { }
}
