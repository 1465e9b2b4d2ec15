/*
 * Debug label for one auction NPC: UpdateElement copies the stored UserAuctionNpc into the text
 * fields as rich-text strings, colouring decisiveness by whether it rose or fell at its last
 * change.
 */
using LORVAFEN.Controllers;
using LORVAFEN.Models;
using UnityEngine;
using UnityEngine.UI;

public class DebugAuctionNpc : MonoBehaviour
{
    public UserAuctionNpc UserAuctionNpc { get; set; }
    public Text TextName;
    public Text TextIsWant;
    public Text TextDeciciveness;
    public int Deciciveness { get; set; }
    public int PrevDeciciveness { get; set; }
    public bool IsWant { get; set; }
    public Text TextBids;
    public Text TextCunning;
    public int CunningCount { get; set; }
    public int BidCount { get; set; }

    public Text TextRemainBalance;
    public Text TextMaxBuyPrice;
    public Text TextIsQuip;

    public void SetData(UserAuctionNpc npc)
    {
        UserAuctionNpc = npc;
    }

    public void SetData(bool isWant, int deciciveness, int cunningCount, int bidCount, bool isGiveUp, long remainBalance, string name, float maxBuyPercent, bool isQuip, bool isQuipReal)
    {
        // The previous value moves only on a change, so the colour keeps showing the last rise or
        // fall until decisiveness changes again.
        if (Deciciveness != deciciveness)
        {
            PrevDeciciveness = Deciciveness;
            Deciciveness = deciciveness;
        }
        CunningCount = cunningCount;
        BidCount = bidCount;

        TextName.text = string.Format("<color=cyan>{0}</color>", name);
        // Wanting shows a lime Y, or a red Y plus (GU) once given up; not wanting shows a red N,
        // still followed by (GU) when given up.
        TextIsWant.text = string.Format("Want?: {0}{1}", isWant ? string.Format("<color={0}>Y</color>", isGiveUp ? "red" : "lime") : "<color=red>N</color>", isGiveUp ? "<color=red>(GU)</color>" : string.Empty);
        TextDeciciveness.text = string.Format("D-ness:<color={0}>{1}</color>", GetDecicivenessColor(), Deciciveness);

        TextBids.text = string.Format("Bid: <color={1}>{0}</color>", bidCount, bidCount > 0 ? "cyan" : "white");
        TextCunning.text = string.Format("Cunn: <color={1}>{0}</color>", cunningCount, cunningCount > 0 ? "orange" : "white");

        TextRemainBalance.text = string.Format("<color=yellow>Balance: {0}</color>", remainBalance);
        // Fraction to percent with at least two digits, so 0.42 shows 42% and 0.05 shows 05%.
        TextMaxBuyPrice.text = string.Format("MaxBuy: {0:00}%", maxBuyPercent * 100);
        // Without a quip both parts are empty, leaving just the label.
        TextIsQuip.text = string.Format("Quip?: {0} {1}", isQuip ? "<color=lime>Y</color>" : string.Empty, isQuip ? (isQuipReal ? "(SayReal)" : "(SayFake)") : string.Empty);
    }

    public string GetDecicivenessColor()
    {
        if (Deciciveness == PrevDeciciveness)
            return "white";

        if (Deciciveness < PrevDeciciveness)
            return "red";

        return "lime";
    }

    public void UpdateElement()
    {
        // Does nothing until SetData(UserAuctionNpc) has stored an NPC.
        if (UserAuctionNpc != null)
        {
            SetData(UserAuctionNpc.IsWant, UserAuctionNpc.Decisiveness, UserAuctionNpc.CunningCount, UserAuctionNpc.BidCount, UserAuctionNpc.IsGiveUp, UserAuctionNpc.RemainingBalance, UserAuctionNpc.AuctionNpc.ReferenceName, UserAuctionNpc.MaxBuyPercent, UserAuctionNpc.IsQuip, UserAuctionNpc.IsQuipReal);
        }
    }
}
