/*
 * Singleton that shows damage numbers from a pool of label objects. Start builds the pool, whose
 * factory instantiates _LabelObject under this object. Show takes an item from the pool and starts
 * its animation; the item returns itself to the pool when done.
 */
using UnityEngine;

public class UI_Damage : ISingleton< UI_Damage >
{
    public GameObject _LabelObject;

    private void Start()
    {
        CreatePool();
    }

    /// <summary>
    /// Static so each UI_DamageItem can return itself. It stays null until CreatePool runs, so Show
    /// needs Start to have run first.
    /// </summary>
    public static Arr.ObjectPool<UI_DamageItem> _POOL;

    public static void CreatePool()
    {
        _POOL = new Arr.ObjectPool<UI_DamageItem>(10, delegate ()
            {
                GameObject go = Instantiate(ISingleton<UI_Damage>.Instant._LabelObject);
                go.transform.parent = ISingleton<UI_Damage>.Instant.transform;
                return go.GetComponent<UI_DamageItem>();
            });
    }

    public void Show(int _damage, Vector3 _pos)
    {
        UI_DamageItem item = _POOL.Create();
        item.Show(_damage, _pos);
    }
}
