/*
 * Declares no members; all behavior comes from its Singleton<Inputleton> base.
 */
using LANMETRA.Core;
using UnityEngine;

public class Inputleton : Singleton<Inputleton> {
}
