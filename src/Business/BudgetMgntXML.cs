using System;
using System.Data;
using System.Linq;
using Common;
using Newtonsoft.Json.Linq;

namespace Budgets
{
    /// <summary>
    /// A wedding's budget: categories (BudgetItemMaster), budget lines (Budget) and their payments. A line's
    /// UnpaidAmount is what was unpaid when it was stored less its paid payments; PaidAmount is the rest of ActualAmount.
    /// </summary>
    public class BudgetMgntXML : BusinessBase
    {
        private const string LiveLines = "WITH l AS (SELECT b.BudgetId, b.WeddingInfoId, b.ItemId, i.ItemName, i.ColorName, b.BudgetName, " +
            "b.BudgetAmount, b.ActualAmount, b.UnpaidAmount - IFNULL((SELECT SUM(BAmount) FROM BudgetPayment " +
            "WHERE BudgetId = b.BudgetId AND PaymentStatus = 1), 0) AS UnpaidAmount, b.Note, b.PaymentReminderDate, b.CreatedDate " +
            "FROM Budget b LEFT JOIN BudgetItemMaster i ON i.ItemId = b.ItemId WHERE b.WeddingInfoId = ? AND b.IsDeleted = 0) ";

        private const string Sums = "COUNT(l.BudgetId) AS ItemCount, IFNULL(SUM(l.BudgetAmount), 0) AS BudgetAmount, " +
            "IFNULL(SUM(l.ActualAmount), 0) AS ActualAmount, IFNULL(SUM(l.ActualAmount - l.UnpaidAmount), 0) AS PaidAmount, " +
            "IFNULL(SUM(l.UnpaidAmount), 0) AS UnpaidAmount, " +
            "IFNULL(ROUND(SUM(l.ActualAmount - l.UnpaidAmount) * 100.0 / NULLIF(SUM(l.ActualAmount), 0), 2), 0) AS PaidPercent";

        /// <summary>The wedding's live budget lines that match the condition, each with its paid amount.</summary>
        private static DataTable Lines(int vEventId, string where, params object[] args)
        {
            return SqlHelper.Query(LiveLines + "SELECT *, ActualAmount - UnpaidAmount AS PaidAmount FROM l " + where +
                " ORDER BY ItemId, BudgetId", new object[] { vEventId }.Concat(args).ToArray());
        }

        /// <summary>The wedding's categories (shared ones and its own) that match the condition, with their lines' totals.</summary>
        private static DataTable Categories(int vEventId, string where, params object[] args)
        {
            return SqlHelper.Query(LiveLines + "SELECT i.ItemId, i.ItemName, i.ColorName, " + Sums +
                ", IFNULL(ROUND(SUM(l.ActualAmount) * 100.0 / NULLIF(w.WeddingBudget, 0), 2), 0) AS Percent " +
                "FROM BudgetItemMaster i JOIN WeddingInfo w ON w.WeddingInfoId = ? LEFT JOIN l ON l.ItemId = i.ItemId " +
                "WHERE i.WeddingInfoId IN (0, w.WeddingInfoId) " + where + " GROUP BY i.ItemId ORDER BY i.ItemId",
                new object[] { vEventId, vEventId }.Concat(args).ToArray());
        }

        /// <summary>The parent rows, each with its matching child rows under the given name.</summary>
        private static JArray Nest(DataTable parents, DataTable children, string key, string name)
        {
            JArray rows = JArray.FromObject(parents), kids = JArray.FromObject(children);
            foreach (JObject row in rows)
                row[name] = new JArray(kids.Where(k => (string)k[key] == (string)row[key]));
            return rows;
        }

        private static DataTable Payments(int vEventId, int vBudgetId)
        {
            return SqlHelper.Query("SELECT * FROM BudgetPayment WHERE WeddingInfoId = ? AND (? = 0 OR BudgetId = ?) " +
                "ORDER BY BDateOfPayment, BPaymentId", vEventId, vBudgetId, vBudgetId);
        }

        /// <summary>The shared budget categories.</summary>
        public string GetItemMaster()
        {
            return Run(() => SqlHelper.Json("SELECT ItemId, ItemName, ColorName FROM BudgetItemMaster WHERE WeddingInfoId = 0 ORDER BY ItemId"));
        }

        /// <summary>Adds a category of the wedding's own; answers its ItemId.</summary>
        public string AddBudgetMaster(string vBudgetName, int vEventId, int vCreatedBy, string vColorName)
        {
            return Run(() => SqlHelper.Success(SqlHelper.Insert("INSERT INTO BudgetItemMaster (ItemName, WeddingInfoId, ColorName) VALUES (?,?,?)",
                vBudgetName, vEventId, vColorName)));
        }

        /// <summary>The categories the wedding can file lines under: the shared ones and its own.</summary>
        public string GetBudgetMaster(int vEventId)
        {
            return Run(() => SqlHelper.Json("SELECT ItemId, ItemName, ColorName, WeddingInfoId FROM BudgetItemMaster " +
                "WHERE WeddingInfoId IN (0, ?) ORDER BY ItemId", vEventId));
        }

        /// <summary>Stores a budget line; answers its BudgetId.</summary>
        public string StoreBudget(string vBudgetName, double vBudgetAmount, int vItemId, double vActualAmount, int vCreatedBy, int vAccountId,
            string vNote, double vUnpaidAmount, DateTime vPaymentReminderDate)
        {
            return Run(() => SqlHelper.Success(SqlHelper.Insert("INSERT INTO Budget (BudgetName, BudgetAmount, ItemId, ActualAmount, CreatedBy, " +
                "WeddingInfoId, Note, UnpaidAmount, PaymentReminderDate) VALUES (?,?,?,?,?,?,?,?,?)",
                vBudgetName, vBudgetAmount, vItemId, vActualAmount, vCreatedBy, vAccountId, vNote, vUnpaidAmount, vPaymentReminderDate)));
        }

        public string UpdateBudgetMaster(int vBudgetId, string vBudgetName, int vItemId, double vBudgetAmount, int vUpdatedBy, int vAccountId,
            string vNote, DateTime vPayRemainDate)
        {
            return Run(() => SqlHelper.Success(SqlHelper.Execute("UPDATE Budget SET BudgetName = ?, ItemId = ?, BudgetAmount = ?, UpdatedBy = ?, " +
                "Note = ?, PaymentReminderDate = ? WHERE BudgetId = ? AND WeddingInfoId = ?",
                vBudgetName, vItemId, vBudgetAmount, vUpdatedBy, vNote, vPayRemainDate, vBudgetId, vAccountId)));
        }

        /// <summary>Deletes the budget lines named in the id list; their payments leave every total with them.</summary>
        public string DeleteBudget(string vBudgetIds, int vUpdatedBy, int vAccountId)
        {
            return Run(() => SqlHelper.Success(SqlHelper.Execute("UPDATE Budget SET IsDeleted = 1, UpdatedBy = ? " +
                "WHERE WeddingInfoId = ? AND BudgetId IN (" + IdList.Join(vBudgetIds) + ")", vUpdatedBy, vAccountId)));
        }

        public string GetBudgetData(int vAccountId)
        {
            return Run(() => SqlHelper.Success(Lines(vAccountId, "")));
        }

        public string GetBudgetDataById(int vBudgetId, int vAccountId)
        {
            return Run(() => SqlHelper.Success(Lines(vAccountId, "WHERE BudgetId = ?", vBudgetId)));
        }

        /// <summary>The wedding's budget lines of one category.</summary>
        public string GetBudgetItemData(int vEventId, int vItemId)
        {
            return Run(() => SqlHelper.Success(Lines(vEventId, "WHERE ItemId = ?", vItemId)));
        }

        /// <summary>The totals of the category the budget line belongs to.</summary>
        public string GetBudgetItemDetails(int vBudgetId, int vEventId)
        {
            return Run(() => SqlHelper.Success(Categories(vEventId, "AND i.ItemId = (SELECT ItemId FROM Budget WHERE BudgetId = ?)",
                vBudgetId)));
        }

        /// <summary>The budget line with its payments (Payments).</summary>
        public string GetBudgetDetails(int vBudgetId, int vEventId)
        {
            return Run(() => SqlHelper.Success(Nest(Lines(vEventId, "WHERE BudgetId = ?", vBudgetId), Payments(vEventId, vBudgetId), "BudgetId", "Payments")));
        }

        /// <summary>Every budget line of the wedding with its payments (Payments).</summary>
        public string GetBudgetAllDataNew(int vEventId)
        {
            return Run(() => SqlHelper.Success(Nest(Lines(vEventId, ""), Payments(vEventId, 0), "BudgetId", "Payments")));
        }

        /// <summary>Stores a payment of a budget line (PaymentStatus 1 paid, 0 due); answers its BPaymentId.</summary>
        public string StoreBudgetPayment(int vBudgetItemId, double vBAmount, DateTime vBDateOfPayment, int vBPayMethod, int vCreatedBy, int vAccountId,
            string vPaymentName, int vPaymentStatus, int vReminderFlag)
        {
            return Run(() => SqlHelper.Success(SqlHelper.Insert("INSERT INTO BudgetPayment (BudgetId, BAmount, BDateOfPayment, BPayMethod, CreatedBy, " +
                "WeddingInfoId, PaymentName, PaymentStatus, ReminderFlag) VALUES (?,?,?,?,?,?,?,?,?)",
                vBudgetItemId, vBAmount, vBDateOfPayment, vBPayMethod, vCreatedBy, vAccountId, vPaymentName, vPaymentStatus, vReminderFlag)));
        }

        public string UpdateBudgetPayment(int vBPaymentId, int vBudgetItemId, double vBAmount, DateTime vBDateOfPayment, int vBPayMethod,
            string vPaymentName, int vPaymentStatus, int vUpdatedBy, int vAccountId, int vReminderFlag)
        {
            return Run(() => SqlHelper.Success(SqlHelper.Execute("UPDATE BudgetPayment SET BudgetId = ?, BAmount = ?, BDateOfPayment = ?, " +
                "BPayMethod = ?, PaymentName = ?, PaymentStatus = ?, UpdatedBy = ?, ReminderFlag = ? WHERE BPaymentId = ? AND WeddingInfoId = ?",
                vBudgetItemId, vBAmount, vBDateOfPayment, vBPayMethod, vPaymentName, vPaymentStatus, vUpdatedBy, vReminderFlag, vBPaymentId, vAccountId)));
        }

        public string DeleteBudgetPayment(int vPaymentId, int vEventId)
        {
            return Run(() => SqlHelper.Success(SqlHelper.Execute("DELETE FROM BudgetPayment WHERE BPaymentId = ? AND WeddingInfoId = ?", vPaymentId, vEventId)));
        }

        /// <summary>The payments of a budget line, by date.</summary>
        public string GetBudgetPayment(int vBudgetItemId, int vAccountId)
        {
            return Run(() => SqlHelper.Success(Payments(vAccountId, vBudgetItemId)));
        }

        /// <summary>Sets the wedding's total budget and its currency.</summary>
        public string UpdateWeddingBudget(int vEventId, double vBudgetAmt, string vCurrencyCode, int vUserId, int vDefaultFlag)
        {
            return Run(() => SqlHelper.Success(SqlHelper.Execute("UPDATE WeddingInfo SET WeddingBudget = ?, CurrencyCode = ?, UpdatedBy = ? " +
                "WHERE WeddingInfoId = ?", vBudgetAmt, vCurrencyCode, vUserId, vEventId)));
        }

        /// <summary>The categories holding lines, each with its share of the wedding budget (Percent) and its PaidPercent.</summary>
        public string GetBudgetPersenDetails(int vAccountId)
        {
            return Run(() => SqlHelper.Success(Categories(vAccountId, "AND l.BudgetId IS NOT NULL")));
        }

        /// <summary>The wedding budget against all its lines: estimate, actual, paid, unpaid, balance and percentages.</summary>
        public string GetBudgetTotalDetails(int vAccountId)
        {
            return Run(() => SqlHelper.Json(LiveLines + "SELECT w.WeddingBudget, w.CurrencyCode, " + Sums +
                ", w.WeddingBudget - IFNULL(SUM(l.ActualAmount), 0) AS BalanceAmount, " +
                "IFNULL(ROUND(SUM(l.ActualAmount) * 100.0 / NULLIF(w.WeddingBudget, 0), 2), 0) AS SpentPercent " +
                "FROM WeddingInfo w LEFT JOIN l ON 1 WHERE w.WeddingInfoId = ? GROUP BY w.WeddingInfoId", vAccountId, vAccountId));
        }

        /// <summary>Every category of the wedding with its totals and its lines (Items).</summary>
        public string GetBudgetFullDetails(int vEventId)
        {
            return Run(() => SqlHelper.Success(Nest(Categories(vEventId, ""), Lines(vEventId, ""), "ItemId", "Items")));
        }
    }
}
