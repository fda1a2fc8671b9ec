/*
 * Pairs a crowd trace notification with a list of fish indexes.
 */
using System.Collections.Generic;

public class CrowdWithFishIndexes
{
	public MOCK_MDM_GF_GAME_SUB_S_CROWD_TRACE_NTF mockCrowdProto;
	public List<int> fishIndexes;
}
