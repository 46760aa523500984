/// <summary>
/// Six cutscene identifiers; their implicit values run from 0 to 5 in declaration order.
/// </summary>
public enum CutsceneType
{
	startCutscene,
	endCutscene,
	level1Cutscene,
	level4Cutscene,
	level7Cutscene,
	level9Cutscene
}
