/*
 * Base ad-network component whose virtual ad calls do nothing and whose GetInstance returns null.
 */
using UnityEngine;

public class AdNetworkBase : MonoBehaviour
{
	public virtual AdNetworkBase GetInstance()
	{
		return null;
	}

	public virtual void StartAd()
	{
	}

	public virtual void DestroyAd()
	{
	}

	public virtual void HideAd()
	{
	}

	public virtual void ShowAd()
	{
	}

	public virtual void RefreshAd()
	{
	}
}
