/*
 * Lays out a plain-text receipt in fixed-width character columns for a 32- or 46-column paper
 * roll. Callers first queue rows through the three addItem overloads, which fill three separate
 * lists: single key/value rows, two-pair rows and goods entries. Print then renders the configured
 * header, the single rows, a dashed rule, the goods entries, another rule, the paired rows and the
 * footer, each line ending in CRLF. Every width is measured with GetStrLength, which counts
 * non-ASCII characters as two columns, and all padding is made of spaces by getJianGe. The queued
 * lists are never cleared, so repeated Print calls return the same text plus whatever was added
 * since.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace Business.公共
{
    public class PrintUntil
    {
        /// <summary>
        /// Holds the left and right key/value pairs of one row, which getTwoItemstring lays out as
        /// two aligned columns.
        /// </summary>
        private class TwoItem
        {
            private PrintUntil.Item item1;
            private PrintUntil.Item item2;
            public PrintUntil.Item getItem1()
            {
                return this.item1;
            }
            public void setItem1(PrintUntil.Item item1)
            {
                this.item1 = item1;
            }
            public PrintUntil.Item getItem2()
            {
                return this.item2;
            }
            public void setItem2(PrintUntil.Item item2)
            {
                this.item2 = item2;
            }
        }
        /// <summary>
        /// One goods entry: a name printed on its own line, then unit price, quantity and amount in
        /// item1 to item3, and a barcode in item4 whose value already carries its label or is
        /// empty.
        /// </summary>
        private class ThreeItem
        {
            private string name;
            private PrintUntil.Item item1;
            private PrintUntil.Item item2;
            private PrintUntil.Item item3;
            private PrintUntil.Item item4;
            public PrintUntil.Item getItem4()
            {
                return this.item4;
            }
            public void setItem4(PrintUntil.Item item4)
            {
                this.item4 = item4;
            }
            public string getName()
            {
                return this.name;
            }
            public void setName(string name)
            {
                this.name = name;
            }
            public PrintUntil.Item getItem1()
            {
                return this.item1;
            }
            public void setItem1(PrintUntil.Item item1)
            {
                this.item1 = item1;
            }
            public PrintUntil.Item getItem2()
            {
                return this.item2;
            }
            public void setItem2(PrintUntil.Item item2)
            {
                this.item2 = item2;
            }
            public PrintUntil.Item getItem3()
            {
                return this.item3;
            }
            public void setItem3(PrintUntil.Item item3)
            {
                this.item3 = item3;
            }
        }
        /// <summary>
        /// Key/value pair; for goods entries the keys are set but only the values are rendered.
        /// </summary>
        public class Item
        {
            private string key;
            private string value;
            public string getKey()
            {
                return this.key;
            }
            public void setKey(string key)
            {
                this.key = key;
            }
            public string getValue()
            {
                return this.value;
            }
            public void setValue(string value)
            {
                this.value = value;
            }
        }
        private PrinterConfig config;
        /// <summary>
        /// Dashed rule exactly one paper width long, built once in the constructor, while the other
        /// widths re-read the config on every call.
        /// </summary>
        private string linestring = "";
        /// <summary>
        /// Single space used as the padding unit for all alignment.
        /// </summary>
        private static string ZHANWEIFU_string = " ";
        private List<PrintUntil.Item> itemList = new List<PrintUntil.Item>();
        private List<PrintUntil.TwoItem> twoItemList = new List<PrintUntil.TwoItem>();
        private List<PrintUntil.ThreeItem> threeItemList = new List<PrintUntil.ThreeItem>();
        public PrintUntil(PrinterConfig config)
        {
            this.config = config;
            string text = "";
            for (int i = 0; i < this.get_OnlineLength(); i++)
            {
                text += "-";
            }
            this.linestring = text;
        }
        /// <summary>
        /// Paper width in columns: 46 when the paper type text contains "80", otherwise 32; every
        /// alignment and the barcode choice depend on it.
        /// </summary>
        private int get_OnlineLength()
        {
            int num = 32;
            if (this.config.纸型.Contains("80"))
            {
                num = 46;
            }
            return num;
        }
        public void addItem(string key, string value)
        {
            PrintUntil.Item item = new PrintUntil.Item();
            item.setKey(key);
            item.setValue(value);
            this.itemList.Add(item);
        }
        public void addItem(string key, string value, string key2, string value2)
        {
            PrintUntil.Item item = new PrintUntil.Item();
            item.setKey(key);
            item.setValue(value);
            PrintUntil.Item item2 = new PrintUntil.Item();
            item2.setKey(key2);
            item2.setValue(value2);
            PrintUntil.TwoItem twoItem = new PrintUntil.TwoItem();
            twoItem.setItem1(item);
            twoItem.setItem2(item2);
            this.twoItemList.Add(twoItem);
        }
        /// <summary>
        /// Queues a goods entry; the amount is money*count computed here, e.g. 2.5 and 4 give 10
        /// before formatting, and danwei is appended to the quantity as its unit.
        /// </summary>
        public void addItem(string name, decimal money, decimal count, string danwei, string code)
        {
            DataType dataType = new DataType();
            PrintUntil.ThreeItem threeItem = new PrintUntil.ThreeItem();
            threeItem.setName(name);
            PrintUntil.Item item = new PrintUntil.Item();
            item.setKey("单价");
            item.setValue(dataType.string_from_decimal(money) + "元");
            PrintUntil.Item item2 = new PrintUntil.Item();
            item2.setKey("数量");
            item2.setValue(dataType.string_from_decimal(count) + danwei);
            PrintUntil.Item item3 = new PrintUntil.Item();
            item3.setKey("金额");
            item3.setValue(dataType.string_from_decimal(money * count) + "元");
            PrintUntil.Item item4 = new PrintUntil.Item();
            // The barcode is only printed on the wider paper; on 32 columns item4 keeps an empty
            // value, so getThreeItemstring still finds an item4 and pads nothing for it.
            if (this.get_OnlineLength() != 32)
            {
                item4.setKey("条码");
                item4.setValue("条码：" + code);
            }
            else
            {
                item4.setKey("条码");
                item4.setValue("");
            }
            threeItem.setItem1(item);
            threeItem.setItem2(item2);
            threeItem.setItem3(item3);
            threeItem.setItem4(item4);
            this.threeItemList.Add(threeItem);
        }
        /// <summary>
        /// Centres the header by prefixing (width - length)/2 spaces, rounded down; e.g. a
        /// 10-column header on 32-column paper gets 11 spaces. Text at or over the width is
        /// returned unchanged, and no trailing padding is added.
        /// </summary>
        private string addBiaoTou()
        {
            string text = this.config.表头;
            int strLength = PrintUntil.GetStrLength(text);
            if (strLength < this.get_OnlineLength())
            {
                int num = (this.get_OnlineLength() - strLength) / 2;
                for (int i = 0; i < num; i++)
                {
                    text = PrintUntil.ZHANWEIFU_string + text;
                }
            }
            return text;
        }
        /// <summary>
        /// Same centring as addBiaoTou, applied to the footer text.
        /// </summary>
        private string addBiaoWei()
        {
            string text = this.config.表尾;
            int strLength = PrintUntil.GetStrLength(text);
            if (strLength < this.get_OnlineLength())
            {
                int num = (this.get_OnlineLength() - strLength) / 2;
                for (int i = 0; i < num; i++)
                {
                    text = PrintUntil.ZHANWEIFU_string + text;
                }
            }
            return text;
        }
        /// <summary>
        /// Printer column width of a string: ASCIIEncoding turns each character it cannot encode
        /// into '?' (byte 63), so Chinese characters count 2 and ASCII 1; e.g. "单价12" measures 6. A
        /// literal '?' is also counted as 2.
        /// </summary>
        public static int GetStrLength(string inputstring)
        {
            ASCIIEncoding aSCIIEncoding = new ASCIIEncoding();
            int num = 0;
            byte[] bytes = aSCIIEncoding.GetBytes(inputstring);
            byte[] array = bytes;
            for (int i = 0; i < array.Length; i++)
            {
                byte b = array[i];
                if (b == 63)
                {
                    num += 2;
                }
                else
                {
                    num++;
                }
            }
            return num;
        }
        /// <summary>
        /// Pads each key to the longest key so all values start in one column; e.g. keys "单号" (4)
        /// and "收银员" (6) put 2 extra spaces after "单号" before the separating space. Null items are
        /// skipped.
        /// </summary>
        private List<string> getItemstring()
        {
            List<string> list = new List<string>();
            int keyMaxLength = this.getKeyMaxLength(this.itemList);
            foreach (PrintUntil.Item current in this.itemList)
            {
                if (current != null)
                {
                    string jianGe = this.getJianGe(PrintUntil.GetStrLength(current.getKey()), keyMaxLength);
                    string item = current.getKey() + jianGe + PrintUntil.ZHANWEIFU_string + current.getValue() + "\r\n";
                    list.Add(item);
                }
            }
            return list;
        }
        private List<string> getTwoItemstring()
        {
            List<string> list = new List<string>();
            List<PrintUntil.Item> list2 = new List<PrintUntil.Item>();
            List<PrintUntil.Item> list3 = new List<PrintUntil.Item>();
            foreach (PrintUntil.TwoItem current in this.twoItemList)
            {
                list2.Add(current.getItem1());
                list3.Add(current.getItem2());
            }
            int keyMaxLength = this.getKeyMaxLength(list2);
            int valueMaxLength = this.getValueMaxLength(list2);
            int keyMaxLength2 = this.getKeyMaxLength(list3);
            int valueMaxLength2 = this.getValueMaxLength(list3);
            // Fixed content width of a row: the four column maxima plus the two separator spaces.
            // The rest of the paper width becomes one gap between the two pairs, so each row fills
            // the paper exactly; e.g. on 32 columns with maxima 4, 6, 4 and 5 the gap is 32 - 21 =
            // 11 spaces. If the content is wider than the paper, getJianGe yields no gap and the
            // row runs past the width.
            int num = keyMaxLength + valueMaxLength + keyMaxLength2 + valueMaxLength2 + 2;
            int stardLength = this.get_OnlineLength() - num;
            string jianGe = this.getJianGe(0, stardLength);
            foreach (PrintUntil.TwoItem current2 in this.twoItemList)
            {
                int strLength = PrintUntil.GetStrLength(current2.getItem1().getKey());
                int strLength2 = PrintUntil.GetStrLength(current2.getItem1().getValue());
                int strLength3 = PrintUntil.GetStrLength(current2.getItem2().getKey());
                int strLength4 = PrintUntil.GetStrLength(current2.getItem2().getValue());
                string text = current2.getItem1().getKey() + this.getJianGe(strLength, keyMaxLength) + PrintUntil.ZHANWEIFU_string;
                text = text + current2.getItem1().getValue() + this.getJianGe(strLength2, valueMaxLength) + jianGe;
                // The second value is padded on its left, so right-hand values end flush at the
                // right edge, while the first value is padded on its right.
                text = text + current2.getItem2().getKey() + this.getJianGe(strLength3, keyMaxLength2) + PrintUntil.ZHANWEIFU_string + this.getJianGe(strLength4, valueMaxLength2) + current2.getItem2().getValue();
                list.Add(text + "\r\n");
            }
            return list;
        }
        private List<string> getThreeItemstring()
        {
            List<string> list = new List<string>();
            List<string> list2 = new List<string>();
            List<PrintUntil.Item> list3 = new List<PrintUntil.Item>();
            foreach (PrintUntil.ThreeItem current in this.threeItemList)
            {
                // First pass only measures: it builds each "price*quantity=amount" string and
                // collects barcode items to find both column maxima.
                string text = string.Concat(new string[]
                {
                    current.getItem1().getValue(),
                    "*",
                    current.getItem2().getValue(),
                    "=",
                    current.getItem3().getValue()
                });
                list2.Add(text);
                if (current.getItem4() != null)
                {
                    list3.Add(current.getItem4());
                }
            }
            int maxLength = this.getMaxLength(list2);
            int valueMaxLength = this.getValueMaxLength(list3);
            int num = maxLength + valueMaxLength;
            // Gap between formula and barcode; with empty barcodes on 32-column paper the whole
            // remainder becomes trailing spaces after the formula.
            int stardLength = this.get_OnlineLength() - num;
            string jianGe = this.getJianGe(0, stardLength);
            foreach (PrintUntil.ThreeItem current2 in this.threeItemList)
            {
                // Each goods entry spans two lines: the name alone, then the formula line.
                string text2 = current2.getName() + "\r\n";
                String text3 = current2.getItem1().getValue() + "*" + current2.getItem2().getValue() + "=" + current2.getItem3().getValue();
                int strLength = GetStrLength(text3);
                int strLength2 = GetStrLength(current2.getItem4().getValue());
                // Pads the formula to the longest formula, then pads by the shortfall against the
                // longest barcode so barcodes end flush right; e.g. width 46, longest formula 20
                // and a 19-column barcode value ("条码：" is 6 plus 13 digits) leave a gap of 7.
                String jianGe2 = this.getJianGe(strLength, maxLength) + this.getJianGe(strLength2, valueMaxLength);
                text3 = text3 + jianGe2 + jianGe + current2.getItem4().getValue();
                text2 = text2 + text3 + "\r\n";
                list.Add(text2);
            }
            return list;
        }
        /// <summary>
        /// Widest value among non-null items by GetStrLength; 0 for an empty list, so an empty
        /// section adds no width.
        /// </summary>
        private int getValueMaxLength(List<PrintUntil.Item> list)
        {
            int num = 0;
            foreach (PrintUntil.Item current in list)
            {
                if (current != null)
                {
                    int strLength = PrintUntil.GetStrLength(current.getValue());
                    if (strLength > num)
                    {
                        num = strLength;
                    }
                }
            }
            return num;
        }
        /// <summary>
        /// Widest string by GetStrLength; 0 for an empty list.
        /// </summary>
        private int getMaxLength(List<string> list)
        {
            int num = 0;
            foreach (string current in list)
            {
                int strLength = PrintUntil.GetStrLength(current);
                if (strLength > num)
                {
                    num = strLength;
                }
            }
            return num;
        }
        /// <summary>
        /// Widest key among non-null items; 0 for an empty list.
        /// </summary>
        private int getKeyMaxLength(List<PrintUntil.Item> list)
        {
            int num = 0;
            foreach (PrintUntil.Item current in list)
            {
                if (current != null)
                {
                    int strLength = PrintUntil.GetStrLength(current.getKey());
                    if (strLength > num)
                    {
                        num = strLength;
                    }
                }
            }
            return num;
        }
        /// <summary>
        /// Returns endLength - stardLength spaces, or an empty string when that difference is zero
        /// or negative, so overlong text never gets negative padding.
        /// </summary>
        private string getJianGe(int stardLength, int endLength)
        {
            int num = endLength - stardLength;
            string text = "";
            if (num > 0)
            {
                for (int i = 0; i < num; i++)
                {
                    text += PrintUntil.ZHANWEIFU_string;
                }
            }
            return text;
        }
        /// <summary>
        /// Assembles the receipt in fixed order; the header, both dashed rules and the footer are
        /// emitted even when the matching lists are empty.
        /// </summary>
        public string Print()
        {
            List<string> list = new List<string>
            {
                this.addBiaoTou() + "\r\n"
            };
            List<string> itemstring = this.getItemstring();
            list.AddRange(itemstring);
            list.Add(this.linestring + "\r\n");
            List<string> threeItemstring = this.getThreeItemstring();
            list.AddRange(threeItemstring);
            list.Add(this.linestring + "\r\n");
            List<string> twoItemstring = this.getTwoItemstring();
            list.AddRange(twoItemstring);
            list.Add(this.addBiaoWei() + "\r\n");
            // Ends the output with two extra empty lines after the footer.
            list.Add("\r\n\r\n");
            StringBuilder stringBuilder = new StringBuilder();
            foreach (string current in list)
            {
                stringBuilder.Append(current);
            }
            return stringBuilder.ToString();
        }
    }
}
