// Stand-in for Ultimate Mobile's store and share (outside service, not shipped here): every purchase is answered unpaid on a later frame unless a test asks otherwise.
using System;
using UnityEngine;

public class UM_BaseResult
{
    public bool isSuccess;
}

public class UM_InAppProduct
{
    public string id;
}

public class UM_PurchaseResult : UM_BaseResult
{
    public UM_InAppProduct product = new UM_InAppProduct();
}

public class UM_InAppPurchaseManager
{
    public static readonly UM_InAppPurchaseManager Client = new UM_InAppPurchaseManager();

    public bool IsConnected { get; private set; }

    public event Action<UM_PurchaseResult> OnPurchaseFinished = delegate { };
    public event Action<UM_BaseResult> OnRestoreFinished = delegate { };

    bool paidForTest;

    public void Connect()
    {
        IsConnected = true;
    }

    public void Purchase(string id)
    {
        UM_PurchaseResult result = new UM_PurchaseResult();
        result.isSuccess = paidForTest;
        result.product.id = id;
        Engine.Later(() => OnPurchaseFinished(result));
    }

    public void RestorePurchases()
    {
        Engine.Later(() => OnRestoreFinished(new UM_BaseResult()));
    }

    // For tests only: makes the store answer later purchases as paid.
    public void SetPaidForTest(bool paid)
    {
        paidForTest = paid;
    }
}

public static class UM_ShareUtility
{
    public static void ShareMedia(string title, string text)
    {
        Debug.Log("Share: " + title + " " + text);
    }
}
