using UnityEngine;

//this script is used for the interface file of IItemables
public interface IItemable
{
    /// <summary>
    /// It takes and returns nothing, so implementers act on their own state.
    /// </summary>
    void getItem();
}
