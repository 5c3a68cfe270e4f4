/*
 * Reads the OPC device configuration file and the multi-language word bank into static lists once,
 * the first time the class is used. The static constructor runs InitDeviceSetting first and
 * InitDeviceWordCode second. Each catches and logs its own exceptions, so a failure leaves its
 * list partly filled or empty instead of stopping type initialisation. InitDeviceSetting builds a
 * server → channel → group → item tree from nested XML elements. InitDeviceWordCode joins
 * word-bank group entries with per-language detail rows by Code. Other classes read the public
 * static lists directly; for example, OPCSystemSetting picks its server from listDeviceServicesEx.
 */
using AutoScale.BLL;
using AutoScale.Model.XML;
using DeviceServiceEx.Device;
using System;
using System.Collections.Generic;
using System.Xml;

namespace OPC.AutoWeighingSystem.Business.Common.SystemManage.SystemClass
{
    /// <summary>
    /// XML列表
    /// </summary>
    public class LoadDeviceXml
    {
        #region 全局列表

        /// <summary>
        /// XML列表和模板列表
        /// </summary>
        public static List<Server<Channel<Group<Item>>>> listDeviceServicesEx = new List<Server<Channel<Group<Item>>>>();

        /// <summary>
        /// 多语言词条
        /// </summary>
        public static List<WordCodeModel> ListWordCodeModels = new List<WordCodeModel>();
        /// <summary>
        /// WordCodeGroup
        /// </summary>
        public static List<WordCodeGroupModel> listWordCodeGroupModels = new List<WordCodeGroupModel>();
        #endregion
        /// <summary>
        /// Runs once per application domain, before the first access to any static member, so both
        /// loaders have finished before a caller reads the lists.
        /// </summary>
        static LoadDeviceXml()
        {
            //加载设置信息OPCDeviceSettings.xml
            InitDeviceSetting();
            //加载多语言的数据
            InitDeviceWordCode();
        }
        /// <summary>
        /// 加载XML配置
        /// </summary>
        private static void InitDeviceSetting()
        {
            // Any exception, such as a missing file or an unparsable attribute value, lands in the
            // catch below. Servers, channels, groups and items added before the failure stay in
            // listDeviceServicesEx.
            try
            {
                XmlDocument xmldoc = new XmlDocument();
                //忽略xml註釋
                XmlReaderSettings settings = new XmlReaderSettings();
                settings.IgnoreComments = true; //忽略文档里面的注释

                // The file is looked up in the application's base directory, not the current
                // working directory.
                XmlReader reader = XmlReader.Create(AppDomain.CurrentDomain.BaseDirectory + "\\OPCDeviceSettings.xml", settings);
                xmldoc.Load(reader);

                XmlElement root = xmldoc.DocumentElement;
                #region 配置文件读取
                XmlNodeList serverNodeList = root.GetElementsByTagName("OPCServer");
                // Dropping the local reference does not empty serverNodeList, because the nodes
                // still hold their owner document.
                xmldoc = null;

                // Kept across loop iterations because an OPCServer element with a non-empty
                // ChannelName creates no server of its own. Its channels are added to the server
                // built by the last preceding element whose ChannelName was empty.
                Server<Channel<Group<Item>>> newServer = null;

                foreach (XmlNode serverNode in serverNodeList)//遍历所有的设备
                {
                    // Every OPCServer element must carry a ChannelName attribute, since its Value
                    // is read without a null check; an empty value starts a new server entry.
                    if (serverNode.Attributes["ChannelName"].Value == "")
                    {
                        newServer = new Server<Channel<Group<Item>>>();
                        newServer.ListItems = new List<Channel<Group<Item>>>();

                        if (serverNode.Attributes["ServerIP"] != null) newServer.RemoteIP = serverNode.Attributes["ServerIP"].Value;
                        if (serverNode.Attributes["ServerName"] != null) newServer.ServerName = serverNode.Attributes["ServerName"].Value;
                        // Convert.ToBoolean accepts "True" or "False" in any letter case; any
                        // other text throws and ends the whole load in the catch below.
                        if (serverNode.Attributes["DefaultGroupIsActive"] != null) newServer.DefaultGroupIsActive = Convert.ToBoolean(serverNode.Attributes["DefaultGroupIsActive"].Value);
                        // float.Parse uses the current culture, so the decimal separator written
                        // in the file must match the machine's number format.
                        if (serverNode.Attributes["DefaultGroupDeadband"] != null) newServer.DefaultGroupDeadband = float.Parse(serverNode.Attributes["DefaultGroupDeadband"].Value);
                        if (serverNode.Attributes["DefaultGroupUpdateRate"] != null) newServer.DefaultGroupUpdateRate = int.Parse(serverNode.Attributes["DefaultGroupUpdateRate"].Value);
                        if (serverNode.Attributes["Name"] != null) newServer.Name = serverNode.Attributes["Name"].Value;
                        listDeviceServicesEx.Add(newServer);
                    }

                    XmlNodeList childNodeList = ((XmlElement)serverNode).ChildNodes;

                    Channel<Group<Item>> newDevice = null;

                    foreach (XmlNode childNode in childNodeList)//一条线
                    {
                        switch (childNode.Name)
                        {
                            // An OPCGroup placed directly under OPCServer is ignored; groups are
                            // read only when nested inside an OPCChannel.
                            case "OPCGroup":
                                //group
                                break;
                            case "OPCChannel":
                                //device
                                newDevice = new Channel<Group<Item>>();
                                newDevice.ListItems = new List<Group<Item>>();
                                if (childNode.Attributes["LineNo"] != null) newDevice.LineNo = childNode.Attributes["LineNo"].Value;
                                if (childNode.Attributes["Name"] != null) newDevice.Name = childNode.Attributes["Name"].Value;
                                // The channel is attached to the current server before its groups
                                // are read, so the groups added later through newDevice appear
                                // under it.
                                newServer.ListItems.Add(newDevice);
                                XmlNodeList nodeList = ((XmlElement)childNode).ChildNodes;

                                Group<Item> newGroup = null;

                                foreach (XmlNode nodeChild in nodeList)
                                {
                                    switch (nodeChild.Name)
                                    {
                                        case "OPCGroup":
                                            newGroup = new Group<Item>();
                                            newGroup.ListItems = new List<Item>();

                                            // Attributes left out of the element keep the Group
                                            // defaults; present ones must parse as int or bool, or
                                            // the load stops.
                                            if (nodeChild.Attributes["UpdateRate"] != null) newGroup.UpdateRate = int.Parse(nodeChild.Attributes["UpdateRate"].Value);
                                            if (nodeChild.Attributes["IsSubscribed"] != null) newGroup.IsSubscribed = bool.Parse(nodeChild.Attributes["IsSubscribed"].Value);
                                            if (nodeChild.Attributes["DataChange"] != null) newGroup.DataChange = bool.Parse(nodeChild.Attributes["DataChange"].Value);
                                            if (nodeChild.Attributes["Write"] != null) newGroup.Write = bool.Parse(nodeChild.Attributes["Write"].Value);
                                            if (nodeChild.Attributes["Read"] != null) newGroup.Read = bool.Parse(nodeChild.Attributes["Read"].Value);
                                            if (nodeChild.Attributes["TransactionID"] != null) newGroup.TransactionID = int.Parse(nodeChild.Attributes["TransactionID"].Value);
                                            if (nodeChild.Attributes["Name"] != null) newGroup.Name = nodeChild.Attributes["Name"].Value;

                                            if (newServer != null)
                                            {
                                                newDevice.ListItems.Add(newGroup);
                                            }
                                            XmlNodeList childNodes = ((XmlElement)nodeChild).ChildNodes;
                                            Item newItem = null;
                                            foreach (XmlNode node in childNodes)
                                            {
                                                switch (node.Name)
                                                {
                                                    // Only OPCItem children count; any other child
                                                    // element, text or whitespace node under a group is
                                                    // skipped.
                                                    case "OPCItem":
                                                        newItem = new Item();

                                                        if (node.Attributes["ItemID"] != null) newItem.ItemID = node.Attributes["ItemID"].Value;
                                                        if (node.Attributes["ClientHandle"] != null) newItem.ClientHandle = int.Parse(node.Attributes["ClientHandle"].Value);
                                                        if (node.Attributes["ServerHandle"] != null) newItem.ServerHandle = int.Parse(node.Attributes["ServerHandle"].Value);
                                                        if (node.Attributes["DecimalDigit"] != null) newItem.DecimalDigit = int.Parse(node.Attributes["DecimalDigit"].Value);
                                                        if (node.Attributes["Byte"] != null) newItem.Byte = int.Parse(node.Attributes["Byte"].Value);
                                                        if (node.Attributes["Name"] != null) newItem.Name = node.Attributes["Name"].Value;
                                                        if (node.Attributes["Type"] != null) newItem.Type = node.Attributes["Type"].Value;
                                                        // Items are added in document order, so each group's
                                                        // list keeps the order of the file.
                                                        newGroup.ListItems.Add(newItem);
                                                        break;
                                                }
                                            }
                                            break;
                                    }
                                }

                                break;
                        }

                    }
                }
                #endregion
            }
            catch (Exception ex)
            {
                // Logged, not rethrown, so the static constructor still goes on to load the word
                // bank when the device file is bad.
                global::Common.Log.GetIns().WriteErrorLog(ex);
            }
        }
        /// <summary>
        /// 多语言的读取
        /// </summary>
        private static void InitDeviceWordCode()
        {
            try
            {
                B_WordBank bWordBank = new B_WordBank();
                // The full detail list replaces the static list, so ListWordCodeModels holds every
                // language row from the word bank even if the group assembly below fails.
                ListWordCodeModels = bWordBank.GetWordCodeDetail();
                List<WordCodeGroupModel> listWordGroupCode = bWordBank.GetWordCodeGroupDetail();
                WordCodeGroupModel singleGroupModel=null;
                WordCodeModel singleCodeModel = null;
                // Each group is rebuilt as a new model rather than stored as returned, because its
                // entries are copied and filled in with language data.
                foreach (WordCodeGroupModel model in listWordGroupCode)
                {
                    singleGroupModel=new WordCodeGroupModel();
                    singleGroupModel.ListWordCodeModels = new List<WordCodeModel>();
                    singleGroupModel.GroupName = model.GroupName;
                    foreach(WordCodeModel singleModel in model.ListWordCodeModels )
                    {
                        // The scan over all detail rows joins on Code, so one group entry gets one
                        // copy per matching row. Example: an entry with code 12 and three detail
                        // rows for code 12 in three languages yields three entries. All three
                        // carry the group's ControlName, each with its own LanguageCode and
                        // LanguageText. A code with no detail row yields none.
                        foreach (WordCodeModel WordModel in ListWordCodeModels)
                        {
                            singleCodeModel = new WordCodeModel();
                            if (singleModel.Code == WordModel.Code)
                            {
                                singleCodeModel.Code = singleModel.Code;
                                singleCodeModel.ControlName = singleModel.ControlName;
                                singleCodeModel.LanguageCode = WordModel.LanguageCode;
                                singleCodeModel.LanguageText = WordModel.LanguageText;
                                singleGroupModel.ListWordCodeModels.Add(singleCodeModel);
                            }
                        }
                    }
                    // Groups are appended, not replaced; because the static constructor runs only
                    // once, the list is filled a single time.
                    listWordCodeGroupModels.Add(singleGroupModel);
                }
            }
            catch (Exception ex)
            {
                // On failure, groups finished before the error stay in listWordCodeGroupModels,
                // while the group in progress is dropped.
                global::Common.Log.GetIns().WriteErrorLog(ex);
            }
        }
    }
}
