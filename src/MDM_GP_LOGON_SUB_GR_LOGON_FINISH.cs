/*
 * An empty type with no fields; it carries no data of its own.
 */
using UnityEngine;

public class MDM_GP_LOGON_SUB_GR_LOGON_FINISH {


}
