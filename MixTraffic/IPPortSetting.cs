/*
 * Reads the server address and port from Plugins/MixTraffic/Config/IPPortSetting.xml under the
 * application base directory the first time either property is read, and keeps the result for the
 * life of the process. If the file is missing or cannot be deserialized, the SettingData field
 * initializers are used instead.
 */
using System;
using System.Xml.Serialization;
using System.IO;

namespace MixTraffic
{
    public class SettingData
    {
        public string ServerIpAddress = "192.168.2.129";
        public int ServerPort = 8899;
    }

    public class IPPortSetting
    {
        /// <summary>
        /// No lock guards the first load, so two threads reading at once may both deserialize the
        /// file.
        /// </summary>
        private static SettingData g_DBSetting = null;
        public static string ServerIP
        {
            get
            {
                if (g_DBSetting == null)
                {
                    InitDBSetting();
                }
                return g_DBSetting.ServerIpAddress;
            }
        }
        public static int ServerPort
        {
            get
            {
                if (g_DBSetting == null)
                {
                    InitDBSetting();
                }
                return g_DBSetting.ServerPort;
            }
        }

        private static void InitDBSetting()
        {
            XmlSerializer serfmt = new XmlSerializer(typeof(SettingData));
            try
            {
                string filepath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Plugins/MixTraffic/Config/IPPortSetting.xml");
                using (TextReader streamReader = new StreamReader(filepath))
                {
                    // Elements absent from the XML keep the field initializer values, because the
                    // serializer builds SettingData through its constructor first.
                    g_DBSetting = (SettingData)serfmt.Deserialize(streamReader);
                }
            }
            catch (Exception)
            {
                g_DBSetting = new SettingData(); //配置文件缺失或格式错误时用默认地址端口
            }
        }
    }
}
