/*
 * Tints every effect sprite with the colour Common returns for the given quality.
 */
using UnityEngine;
using PG;

public class LotteryItemEffect : MonoBehaviour 
{
	public UI2DSprite[] EffetSprites;
	
	public void UpdateColor(QUALITY_EMUM _qualityType)
	{
		for (int i = 0, imax = EffetSprites.Length; i < imax; i++)
		{
			EffetSprites[i].color = Common.GetQualityColor(_qualityType);
		}
	}
}
