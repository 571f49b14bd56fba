/*
 * Removes an object after a delay, either by destroying its own object or, through the coroutine,
 * by passing the object to the given pool's OPool_RemoveItem.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;
using DG.Tweening.Plugins.Options;

public class BM_cSelfDestroy : MonoBehaviour
{

	public void BM_SelfDestroy( float fDelayTime )
	{
        Destroy(gameObject, fDelayTime);
	}

	public IEnumerator BM_SelfDestroyPool( ObjectPooling PoolObj, GameObject goObj, float fDelayTime )
	{
		if( fDelayTime > 0.0f )
		{
			yield return new WaitForSeconds( fDelayTime );
		}

		PoolObj.OPool_RemoveItem( goObj );

		goObj = null;
    }
}
