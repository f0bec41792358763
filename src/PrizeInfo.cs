/*
 * Pairs one prize's animal index in the game with its index in the UI.
 */
using UnityEngine;

public class PrizeInfo
{
    //Game里面的顺序
    public int animaGameIndex;
    //UI里面的顺序
    public int animaUIIndex;

}
