public class MDM_GF_GAME_SUB_S_PROP_DROP_NTF
{
}
