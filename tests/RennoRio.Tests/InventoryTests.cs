using System;
using System.Reflection;
using Xunit;

namespace RennoRio.Tests
{
    public class InventoryTests
    {
        [Fact]
        public void InventorySqlSumsTheMovementsUpToTheDateOfTheFilteredArticles()
        {
            var method = typeof(Forms.Inventory.InventoryForm).GetMethod("BuildInventorySql", BindingFlags.Static | BindingFlags.NonPublic);
            Func<string, string> build = filter => (string)method.Invoke(null, new object[] { new DateTime(2024, 3, 31), filter });
            string sql = build("S_ID_FAMIL='F1'");
            Assert.Contains("SUM(Q)", sql);
            Assert.Contains("DATE <= '20240331 00:00:00'", sql);
            Assert.Contains("SELECT S_ID FROM STOCK WHERE S_ID_FAMIL='F1'", sql);
            Assert.Contains("(SELECT S_ID FROM STOCK)", build(""));
        }
    }
}
