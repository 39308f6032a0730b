/*
 * Tests Frame's own rules without the phone or a server. The lenient conversions and the two
 * number converters are checked as table-driven theories. Settings and the home menu run inside
 * FormsHost, which stands up a Xamarin.Forms Application whose Properties are serialized into
 * memory. The settings test writes values, builds a new Application to act as a restart, and reads
 * them back through the same global_Set instance. The assertions therefore hold only if the values
 * survive the round trip through the stored properties. The menu test sets the saved ID string and
 * checks which titles come out, in order.
 */
using Business;
using Frame;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;
using System.Threading;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xunit;

namespace Stock.Tests
{
    /// <summary>
    /// Frame's own rules: the lenient conversions, the number converters, settings kept in
    /// Application.Properties across a restart, and the home-page menu built from the saved IDs.
    /// </summary>
    public class FrameRulesTests
    {
        /// <summary>
        /// Wraps a deferred call and its expected result as one MemberData row, so each conversion
        /// runs inside the test, not while xUnit is listing the cases.
        /// </summary>
        static object[] Case(Func<object> call, object expected) => new object[] { call, expected };

        /// <summary>
        /// Each row pins the fallback for bad input, which is 0, empty string, false or
        /// DateTime.MinValue, never an exception. Note "12.5" is not an int, so it gives 0, and "1"
        /// is not true, while "TRUE" is.
        /// </summary>
        public static IEnumerable<object[]> 转换 => new[]
        {
            Case(() => DataTypeParse.decimal_from_obj("abc"), 0m),
            Case(() => DataTypeParse.decimal_from_obj(DBNull.Value), 0m),
            Case(() => DataTypeParse.decimal_from_obj("42"), 42m),
            Case(() => DataTypeParse.int_from_obj("12.5"), 0),
            Case(() => DataTypeParse.int_from_obj(""), 0),
            Case(() => DataTypeParse.int_from_obj(7L), 7),
            Case(() => DataTypeParse.float_from_obj(DBNull.Value), 0f),
            Case(() => DataTypeParse.string_from_obj(null), ""),
            Case(() => DataTypeParse.decimal_format("abc", "0.00"), ""),
            Case(() => DataTypeParse.decimalFormat("", "0.00"), ""),
            Case(() => DataTypeParse.strToBool("1"), false),
            Case(() => DataTypeParse.strToBool("TRUE"), true),
            Case(() => DataTypeParse.strToInt("x"), 0),
            Case(() => DataTypeParse.strToDouble(null), 0d),
            Case(() => DataTypeParse.strToLong("12a"), 0L),
            Case(() => DataTypeParse.strToDecimal("abc"), 0m),
            Case(() => DataTypeParse.ToDateTime("not a date"), DateTime.MinValue),
        };

        [Theory]
        [MemberData(nameof(转换))]
        public void 转换_坏输入给默认值而不抛异常(Func<object> call, object expected)
        {
            Assert.Equal(expected, call());
        }

        [Theory]
        [InlineData("2", "12.0000", "12")]
        [InlineData("2", "12.00", "12")]
        [InlineData("2", "12.50", "12.5")]
        [InlineData("2", "12.34", "12.34")]
        [InlineData("4", "5.0000", "5")]
        [InlineData("4", "5.2000", "5.2")]
        [InlineData("4", "5.2500", "5.2500")]
        [InlineData("4", "abc", "abc")]
        public void 数字显示_去掉多余的零(string 位数, string value, string expected)
        {
            // The first column picks the converter: "2" means the two-decimal one, anything else
            // the four-decimal one.
            IValueConverter converter = 位数 == "2" ? new ForMatNumberConverter() : (IValueConverter)new ForMatNumberFourConverter();
            // Convert is the display direction; in most rows it drops trailing zeros, so "12.50"
            // shows as "12.5". Text that is not a number is returned unchanged.
            Assert.Equal(expected, converter.Convert(value, typeof(string), null, null));
        }

        [Theory]
        [InlineData("2", "3.14159", "3.14")]
        [InlineData("2", "3.1", "3.1")]
        [InlineData("2", "abc", "abc")]
        [InlineData("4", "1.234567", "1.2345")]
        [InlineData("4", "1.23", "1.23")]
        public void 数字输入_截去多余的小数位(string 位数, string value, string expected)
        {
            IValueConverter converter = 位数 == "2" ? new ForMatNumberConverter() : (IValueConverter)new ForMatNumberFourConverter();
            // ConvertBack cuts the typed text to the converter's decimal places rather than
            // rounding: "1.234567" becomes "1.2345", not "1.2346". Shorter or non-numeric text is
            // returned as is.
            Assert.Equal(expected, converter.ConvertBack(value, typeof(string), null, null));
        }

        [Fact]
        public void 设置_保存后重启读回()
        {
            using (var host = new FormsHost())
            {
                // The same instance is read after the restart, so the asserts prove the values
                // come back from the stored properties, not from fields left over in memory.
                var set = global_Set.Instance;
                // A fresh FormsHost starts with an empty store, so these are the defaults before
                // anything is saved.
                Assert.True(set.IsFristLogin);
                Assert.Equal("默认进价(商品资料)", set.入库价格输入方式_Now);

                var time = new DateTime(2024, 5, 6, 7, 8, 9);
                set.NowUserCardID = "13800000000";
                set.ChainModeLibID = 3;
                set.IsFristLogin = false;
                set.IsReminded = true;
                set.入库价格输入方式_Now = "上次进价";
                set.LastLoginTime = time;
                set.printerConfig = new PrinterConfig { 纸型 = "58mm", 表头 = "欢迎光临", 表尾 = "谢谢" };
                set.OperatorPasses = new ObservableCollection<OperatorPass> { new OperatorPass("管理员", "123") };
                // The IDs are saved in the order of AllMenuButtonRight, which is why picking 9 and
                // 1 reads back as "1,9".
                set.Set_ShouYe_MenubuttonRight(set.AllMenuButtonRight.Where(m => m.MenubuttonRightID == 9 || m.MenubuttonRightID == 1).ToList());

                // Builds a new Application, which loads its Properties again through the Store's
                // saved bytes.
                host.Restart();

                Assert.Equal("13800000000", set.NowUserCardID);
                Assert.Equal(3, set.ChainModeLibID);
                Assert.False(set.IsFristLogin);
                Assert.True(set.IsReminded);
                Assert.Equal("上次进价", set.入库价格输入方式_Now);
                Assert.Equal(time, set.LastLoginTime);
                Assert.Equal(new[] { "58mm", "欢迎光临", "谢谢" }, new[] { set.printerConfig.纸型, set.printerConfig.表头, set.printerConfig.表尾 });
                Assert.Equal("管理员/123", string.Join(";", set.OperatorPasses.Select(p => p.操作员名称 + "/" + p.操作员密码)));
                Assert.Equal("1,9", set.ShouYe_MenubuttonRightIDS);
            }
        }

        [Theory]
        [InlineData("", "商品管理,顾客资料,供应商资料,仓库资料,采购入库,销售出库,更多功能")]
        [InlineData("6", "商品管理,顾客资料,供应商资料,仓库资料,采购入库,销售出库,更多功能")]
        [InlineData("9,1,6", "销售出库,商品管理,采购入库")]
        [InlineData("1,999,,33", "商品管理,系统设置")]
        public void 首页菜单_按保存的ID取出(string savedIds, string expectedTitles)
        {
            using (new FormsHost())
            {
                global_Set.Instance.ShouYe_MenubuttonRightIDS = savedIds;
                Assert.Equal(expectedTitles, string.Join(",", global_Set.Instance.Get_ShouYe_MenuButtonRight().Select(m => m.Title)));
            }
        }

        /// <summary>
        /// A Xamarin.Forms application with the little a platform gives it for Application.Properties:
        /// the properties are kept the way the Android platform keeps them (DataContractSerializer),
        /// here in memory. Whatever was registered before is put back on Dispose.
        /// </summary>
        sealed class FormsHost : IDisposable
        {
            readonly IPlatformServices oldServices;
            readonly IDeserializer oldDeserializer;
            /// <summary>
            /// Field initializers run before the constructor body, so this captures the Application
            /// in place before Restart replaces it.
            /// </summary>
            readonly Application oldApp = Application.Current;

            public FormsHost()
            {
                // Reading Device.PlatformServices throws InvalidOperationException when none has
                // been set yet, so a missing one is recorded as null.
                try { oldServices = Device.PlatformServices; } catch (InvalidOperationException) { }
                Device.PlatformServices = new Platform();
                oldDeserializer = DependencyService.Get<IDeserializer>();
                // A fresh Store starts with nothing saved, so every FormsHost begins from default
                // settings. A later host registers its own Store over this one.
                DependencyService.RegisterSingleton<IDeserializer>(new Store());
                // Application needs a system-resources provider, so one is added only when none is
                // registered yet.
                if (DependencyService.Get<ISystemResourcesProvider>() == null)
                    DependencyService.RegisterSingleton<ISystemResourcesProvider>(new Resources());
                Restart();
            }

            /// <summary>
            /// The Application constructor sets Application.Current to itself, so each call stands
            /// in for a restart of the app.
            /// </summary>
            public void Restart() => new Application();

            public void Dispose()
            {
                // The previous deserializer is put back only when there was one; otherwise this
                // Store stays registered until the next host replaces it.
                if (oldDeserializer != null)
                    DependencyService.RegisterSingleton(oldDeserializer);
                Device.PlatformServices = oldServices;
                Application.Current = oldApp;
            }

            sealed class Store : IDeserializer
            {
                /// <summary>
                /// Holds the last serialized properties; null means nothing has been saved, which
                /// the load method reports as no properties.
                /// </summary>
                byte[] saved;
                readonly DataContractSerializer serializer = new DataContractSerializer(typeof(Dictionary<string, object>));

                public Task<IDictionary<string, object>> DeserializePropertiesAsync()
                {
                    if (saved == null)
                        return Task.FromResult<IDictionary<string, object>>(null);
                    using (var stream = new MemoryStream(saved))
                        return Task.FromResult<IDictionary<string, object>>((Dictionary<string, object>)serializer.ReadObject(stream));
                }

                public Task SerializePropertiesAsync(IDictionary<string, object> properties)
                {
                    using (var stream = new MemoryStream())
                    {
                        // The serializer is built for Dictionary<string, object>, so the incoming
                        // dictionary is copied into one before writing. Stored values must be
                        // types DataContractSerializer can write.
                        serializer.WriteObject(stream, new Dictionary<string, object>(properties));
                        saved = stream.ToArray();
                    }
                    return Task.CompletedTask;
                }
            }

            sealed class Resources : ISystemResourcesProvider
            {
                public IResourceDictionary GetSystemResources() => new ResourceDictionary();
            }

            sealed class Platform : IPlatformServices
            {
                /// <summary>
                /// No thread marshalling: the UI thread is the test thread, and queued actions run
                /// at once, so everything stays synchronous.
                /// </summary>
                public bool IsInvokeRequired => false;
                public OSAppTheme RequestedTheme => OSAppTheme.Light;
                /// <summary>
                /// Reports Android, matching the platform whose way of keeping properties the Store
                /// follows.
                /// </summary>
                public string RuntimePlatform => Device.Android;
                public void BeginInvokeOnMainThread(Action action) => action();
                public Assembly[] GetAssemblies() => AppDomain.CurrentDomain.GetAssemblies();
                /// <summary>
                /// Every named font size is 14.
                /// </summary>
                public double GetNamedSize(NamedSize size, Type targetElementType, bool useOldSizes) => 14;
                /// <summary>
                /// The rest are not needed by these tests and throw NotSupportedException, so any
                /// use fails at once instead of returning a made-up value.
                /// </summary>
                public Ticker CreateTicker() => throw new NotSupportedException();
                public string GetHash(string input) => throw new NotSupportedException();
                public string GetMD5Hash(string input) => throw new NotSupportedException();
                public Color GetNamedColor(string name) => throw new NotSupportedException();
                public Task<Stream> GetStreamAsync(Uri uri, CancellationToken cancellationToken) => throw new NotSupportedException();
                public IIsolatedStorageFile GetUserStoreForApplication() => throw new NotSupportedException();
                public void OpenUriAction(Uri uri) => throw new NotSupportedException();
                public void StartTimer(TimeSpan interval, Func<bool> callback) => throw new NotSupportedException();
                public void QuitApplication() => throw new NotSupportedException();
                public SizeRequest GetNativeSize(VisualElement view, double widthConstraint, double heightConstraint) => throw new NotSupportedException();
            }
        }
    }
}
