/*
 * Handles login-side calls: fetching the account cache for a card, storing the connection settings
 * in myNetwork through set_RequestInit, requesting a verification code for a phone number, and
 * registering a card. The three-argument init_安卓服务器 rebuilds those settings from the ones already
 * stored. It keeps the saved security token and account-set name and swaps in the new address and
 * hardware ID.
 */
using J_SQLHelper;

namespace Business
{
    public class Biz_登录验证
    {
        public BizResult<AccountCache> get_帐套缓存(string str_卡号, string str_卡号密码, string str_帐套, string str_软件版本, string str_硬件标识)
        {
            if (string.IsNullOrEmpty(str_卡号))
            {
                return new BizResult<AccountCache>("卡号为空");
            }

            if (string.IsNullOrEmpty(str_卡号密码))
            {
                return new BizResult<AccountCache>("卡号密码为空");
            }
            if (string.IsNullOrEmpty(str_软件版本))
            {
                return new BizResult<AccountCache>("软件版本为空");
            }
            if (string.IsNullOrEmpty(str_硬件标识))
            {
                return new BizResult<AccountCache>("硬件标识为空");
            }

            // The account-set name is not checked above, so an empty one is sent as is. The values
            // are passed in the same order as the names, with the hardware ID first.
            return myNetwork.request_BizResult<AccountCache>("get_init_cache_by_cardName", "biaoshi,cardPwd,softVersion,cardName,zhangTao",
                str_硬件标识, str_卡号密码, str_软件版本, str_卡号, str_帐套);
        }

        /// <summary>
        /// 每次打开软件时都要调用。
        /// </summary>
        /// <param name="str_服务器地址"></param>
        /// <param name="str_用户卡号"></param>
        public bool init_安卓服务器(string str_服务器地址, string str_用户卡号, string str_硬件标识)
        {
            myNetwork.RequestInit requestInit = myNetwork.get_RequestInit();
            // Returns false when no settings are stored or the stored card differs from the given
            // one, so the saved token is never paired with another card.
            if (requestInit == null)
            {
                return false;
            }
            if (str_用户卡号 != requestInit.用户卡号)
            {
                return false;
            }

            // Only the address and hardware ID can change here; the token and account-set name are
            // copied from the stored settings.
            init_安卓服务器(str_服务器地址, str_用户卡号, str_硬件标识, requestInit.通信安全口令, requestInit.帐套名称);
            return true;
        }

        /// <summary>
        /// 以下地方要调用一下
        /// 1.获取验证码
        /// 2.注册
        /// 3.设置每次程序运行要调用
        /// </summary>
        public void init_安卓服务器(string str_服务器地址, string str_用户卡号, string str_硬件标识, string str_通信安全口令, string str_帐套)
        {
            // A new RequestInit is stored on each call, replacing the whole previous object rather
            // than updating its fields.
            myNetwork.set_RequestInit(new myNetwork.RequestInit
            {
                安卓服务器网址 = str_服务器地址,
                用户卡号 = str_用户卡号,
                硬件编号 = str_硬件标识,
                通信安全口令 = str_通信安全口令,
                帐套名称 = str_帐套
            });
        }

        public BizResult<bool> 获取验证码(string str_手机号)
        {
            if (string.IsNullOrEmpty(str_手机号))
            {
                return new BizResult<bool>("手机号为空");
            }
            return myNetwork.request_BizResult<bool>("get_identifying_code", "shouJiHao", str_手机号);
        }

        public BizResult<bool> 注册卡号(string str_验证码, string str_密码, string str_手机号)
        {
            if (string.IsNullOrEmpty(str_验证码))
            {
                return new BizResult<bool>("验证码为空");
            }

            if (string.IsNullOrEmpty(str_密码))
            {
                return new BizResult<bool>("密码为空");
            }

            if (string.IsNullOrEmpty(str_手机号))
            {
                return new BizResult<bool>("手机号为空");
            }

            // All three fields are required, and the password is sent in the same request as the
            // code and the phone number.
            return myNetwork.request_BizResult<bool>("user_registration", "yanZhengMa,password,shouJiHao", str_验证码, str_密码, str_手机号);
        }
    }
}
