/*
 * Holds an unsigned discount amount and a name, both set once by the constructor.
 */
using UnityEngine;

class SuitDiscountData
{
    public SuitDiscountData(uint discount_, string name_)
    {
        discount = discount_;
        name = name_;
    }

    public uint discount
    {
        get;
        private set;
    }

    public string name
    {
        get;
        private set;
    }
}
