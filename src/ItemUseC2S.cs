/*
 * Request derived from NetMessageC2S that carries only an item name.
 */
using UnityEngine;

/// 使用物品
public class ItemUseC2S : NetMessageC2S
{
    public string item_name;
}
