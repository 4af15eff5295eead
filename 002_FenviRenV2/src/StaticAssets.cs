/*
 * An empty class with no members. It only imports the project namespaces.
 */
using UnityEngine;

using FenviRenV2.Data;
using FenviRenV2.Engine;

public class StaticAssets
{
}
