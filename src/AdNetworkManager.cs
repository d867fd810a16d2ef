/*
 * Adds nothing, so every ad call on it does nothing and GetInstance returns null.
 */
using UnityEngine;

public class AdNetworkManager : AdNetworkBase
{
}
