/*
 * Builds the queue of special popup packages that can be offered now. Each JOKUN popup payment
 * qualifies when the user's last stage has reached its order value and its product flag still
 * allows a purchase. The result is null, not an empty queue, when nothing qualifies.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;

using ServerData;
using ServerStatic;

public class SpecialPKGInfo
{
    public static Queue<Payment> GetAvailableSpecialPackage()
    {
        Queue<Payment> availableProductQueue = null;
        
        List<Payment> allProducts = ShopItemInfo.GetPayment(ShopItemInfo.PMTShopCategory.POPUP, ShopItemInfo.PMTEventId.JOKUN);
		
        for(int i = 0; i < allProducts.Count; ++i)
        {
            if(!IsValidMinStage(allProducts[i]))
                continue;
            
            if(CanBuyPackage(allProducts[i].product_id))
            {
                if(availableProductQueue == null)
                    availableProductQueue = new Queue<Payment>();
                    
                availableProductQueue.Enqueue(allProducts[i]);
            }
        }
        
        return availableProductQueue;
    }
    
    private static bool IsValidMinStage(Payment inPayment)
    {
        // order acts as a minimum stage: lastStage 4 against order 5 excludes the package.
        if(GameUserData.it.lastStage < inPayment.order)
            return false;
        
        return true;
    }
    
    private static bool CanBuyPackage(string inProductId)
    {
        LineUserFlag lineUserFlag = null;
        
        for(int i = 0; i < ServerModel.Instance.line_user_flag_list.Count; ++i)
        {
            if(ServerModel.Instance.line_user_flag_list[i].key == inProductId)
            {
                lineUserFlag = ServerModel.Instance.line_user_flag_list[i];
                
                if(!lineUserFlag.value.IsNullOrEmpty())
                {
                    // true.ToString() is "True", so a flag value containing it marks the package
                    // as already taken.
                    if(lineUserFlag.value.Contains(true.ToString()))
                        return false;
                        
                    // An open flag stops qualifying three days after its updated time.
                    if(GetRemainTime(lineUserFlag.updated) <= 0)
                        return false;
                }
                
                break;
            }
        }
        
        // Every package that passes has its flag written as "False" on the server with no
        // completion callback, even when no flag existed.
        Server.Instance.lineUserflag_update(null, inProductId, false.ToString());
        
        return true;
    }
    public static double GetRemainTime(string inUpdated)
    {
        // The millisecond server time divided by 1000 gives seconds, and updated is read in the
        // same unit. 3 × 24 × 60 × 60 adds 259,200 seconds, and unparsable input returns 0, which
        // CanBuyPackage treats as expired.
        var nowMilisec = TimeManager.GetUnixTimeStampServerNow() / 1000.0;
        
        double updatedMilisec;
        
        if(Double.TryParse(inUpdated, out updatedMilisec))
        {
            updatedMilisec = updatedMilisec + (3 * 24 * 60 * 60);
            var remainMilisec = updatedMilisec - nowMilisec;
            return remainMilisec;
        }
       
        return 0;
    }
}
