/*
 * Describes what the virtual panel shows and how each item's state is found. Image paths and
 * localized labels live in two holder types. VirtualPanelModel combines them into two fresh lists:
 * nine indicator lights and eleven on/off functions. Each entry is tagged with the key string the
 * view model later passes to the status query. Relative image paths are prefixed with a base
 * address given at construction, and each call builds new objects that share no state with earlier
 * lists.
 */
using PrideTro.Resources.Localization;
using PrideTro.Utils;
using Microcharts;
using Microsoft.Maui.Controls;
using System.Collections.Generic;

namespace PrideTro.VirtualPanel.Models
{
    /// <summary>
    /// Relative image paths under Assets/Image/VirtualPanel, grouped into axis pictures and
    /// auxiliary-function pictures. In the second group each picture has a grey twin with the _G
    /// suffix for its off state. Because the values are relative, callers combine them with a base
    /// address. Because they are static fields, any assignment changes the path used by every list
    /// built afterwards.
    /// </summary>
    class VirtualPanelImage
    {
        #region 轴
        /// <summary>
        /// X轴
        /// </summary>
        public static string XAxisZero = @"Assets/Image/VirtualPanel/XAxis.png";

        /// <summary>
        /// Y轴
        /// </summary>
        public static string YAxisZero = @"Assets/Image/VirtualPanel/YAxis.png";

        /// <summary>
        /// Z轴
        /// </summary>
        public static string ZAxisZero = @"Assets/Image/VirtualPanel/ZAxis.png";

        /// <summary>
        /// 第四轴
        /// </summary>
        public static string FourAxisZero = @"Assets/Image/VirtualPanel/4Axis.png";

        /// <summary>
        /// 第五轴
        /// </summary>
        public static string FiveAxisZero = @"Assets/Image/VirtualPanel/5Axis.png";

        /// <summary>
        /// UCLP
        /// </summary>
        public static string UCLP = @"Assets/Image/VirtualPanel/UCLP.png";

        /// <summary>
        /// 第四轴已锁
        /// </summary>
        public static string FourAxis = @"Assets/Image/VirtualPanel/4AxisLock.png";

        /// <summary>
        /// 第五轴已锁
        /// </summary>
        public static string FiveAxis = @"Assets/Image/VirtualPanel/5AxisLock.png";

        /// <summary>
        /// 绝对值
        /// </summary>
        public static string ManualAbsolute = @"Assets/Image/VirtualPanel/Absolute.png";
        #endregion

        #region 辅助功能
        /// <summary>
        /// 切削液_灰
        /// </summary>
        public static string SpindleCoolant_G = @"Assets/Image/VirtualPanel/CTS_G.png";

        /// <summary>
        /// 切削液
        /// </summary>
        public static string SpindleCoolant = @"Assets/Image/VirtualPanel/CTS.png";

        /// <summary>
        /// 冲刷_灰
        /// </summary>
        public static string FloorFlush_G = @"Assets/Image/VirtualPanel/FloorFlush_G.png";

        /// <summary>
        /// 冲刷
        /// </summary>
        public static string FloorFlush = @"Assets/Image/VirtualPanel/FloorFlush.png";

        /// <summary>
        /// 油雾_灰
        /// </summary>
        public static string OilMist_G = @"Assets/Image/VirtualPanel/OilMist_G.png";

        /// <summary>
        /// 油雾
        /// </summary>
        public static string OilMist = @"Assets/Image/VirtualPanel/OilMist.png";

        /// <summary>
        /// M码停止_灰
        /// </summary>
        public static string MST_G = @"Assets/Image/VirtualPanel/MST_G.png";

        /// <summary>
        /// M码停止
        /// </summary>
        public static string MST = @"Assets/Image/VirtualPanel/MST.png";

        /// <summary>
        /// 过切保护_灰
        /// </summary>
        public static string OVC_G = @"Assets/Image/VirtualPanel/OVC_G.png";

        /// <summary>
        /// 过切保护
        /// </summary>
        public static string OVC = @"Assets/Image/VirtualPanel/OVC.png";

        /// <summary>
        /// 装夹保护_灰
        /// </summary>
        public static string MLK_G = @"Assets/Image/VirtualPanel/MLK_G.png";

        /// <summary>
        /// 装夹保护
        /// </summary>
        public static string MLK = @"Assets/Image/VirtualPanel/MLK.png";

        /// <summary>
        /// 负的Z轴极限_灰
        /// </summary>
        public static string ZAxisNeg_G = @"Assets/Image/VirtualPanel/ZAxisNeg_G.png";

        /// <summary>
        /// 负的Z轴极限
        /// </summary>
        public static string ZAxisNeg = @"Assets/Image/VirtualPanel/ZAxisNeg.png";

        /// <summary>
        /// 零件编辑保护_灰
        /// </summary>
        public static string EditProtect_G = @"Assets/Image/VirtualPanel/EditProtect_G.png";

        /// <summary>
        /// 零件编辑保护
        /// </summary>
        public static string EditProtect = @"Assets/Image/VirtualPanel/EditProtect.png";

        /// <summary>
        /// 点动程序编辑_灰
        /// </summary>
        public static string Edit_G = @"Assets/Image/VirtualPanel/Edit_G.png";

        /// <summary>
        /// 点动程序编辑
        /// </summary>
        public static string Edit = @"Assets/Image/VirtualPanel/Edit.png";

        /// <summary>
        /// 手动回对刀器_灰
        /// </summary>
        public static string Retract3D_G = @"Assets/Image/VirtualPanel/3DRetract_G.png";

        /// <summary>
        /// 手动回对刀器
        /// </summary>
        public static string Retract3D = @"Assets/Image/VirtualPanel/3DRetract.png";

        /// <summary>
        /// AB轴回退_灰
        /// </summary>
        public static string ABNeg_G = @"Assets/Image/VirtualPanel/ABNeg_G.png";

        /// <summary>
        /// AB轴回退
        /// </summary>
        public static string ABNeg = @"Assets/Image/VirtualPanel/ABNeg.png";

        /// <summary>
        /// 机械手点动到达三轴安全位置_灰
        /// </summary>
        public static string ArmJOG_G = @"Assets/Image/VirtualPanel/ArmJOG_G.png";

        /// <summary>
        /// 机械手点动到达三轴安全位置
        /// </summary>
        public static string ArmJOG = @"Assets/Image/VirtualPanel/ArmJOG.png";

        /// <summary>
        /// 机械手点动到达机床外侧安全位置_灰
        /// </summary>
        public static string ForwardArmJOG_G = @"Assets/Image/VirtualPanel/ForwardArmJOG_G.png";

        /// <summary>
        /// 机械手点动到达机床外侧安全位置
        /// </summary>
        public static string ForwardArmJOG = @"Assets/Image/VirtualPanel/ForwardArmJOG.png";

        /// <summary>
        /// 机械手点动离开机床安全位置_灰
        /// </summary>
        public static string ReverseArmJOG_G = @"Assets/Image/VirtualPanel/ReverseArmJOG_G.png";

        /// <summary>
        /// 机械手点动离开机床安全位置
        /// </summary>
        public static string ReverseArmJOG = @"Assets/Image/VirtualPanel/ReverseArmJOG.png";
        #endregion
    }

    /// <summary>
    /// Localized texts for the panel, one per auxiliary function plus the page title. Each property
    /// initializer reads the language resources when an instance is created, so the texts follow
    /// the language in effect at that moment. An instance created earlier keeps its old texts after
    /// the language changes.
    /// </summary>
    class VirtualPanelLanguageModel : ILanguage
    {
        /// <summary>
        /// 切削液
        /// </summary>
        public string CTS { get; set; } = language.CTS;

        /// <summary>
        /// 冲刷
        /// </summary>
        public string FloorFlush { get; set; } = language.FloorFlush;

        /// <summary>
        /// 油雾
        /// </summary>
        public string OilMist { get; set; } = language.OilMist;

        /// <summary>
        /// M码停止
        /// </summary>
        public string MST { get; set; } = language.MST;
        
        /// <summary>
        /// 过切保护
        /// </summary>
        public string OVC { get; set; } = language.OVC;

        /// <summary>
        /// 装夹保护
        /// </summary>
        public string MLK { get; set; } = language.MLK;

        /// <summary>
        /// 负的Z轴极限
        /// </summary>
        public string ZAxisNeg { get; set; } = language.ZAxisNeg;

        /// <summary>
        /// 零件编辑保护
        /// </summary>
        public string EditProtect { get; set; } = language.EditProtect;

        /// <summary>
        /// 手动回对刀器
        /// </summary>
        public string Retract { get; set; } = language.Retract;

        /// <summary>
        /// AB轴回退
        /// </summary>
        public string ABAxisNeg { get; set; } = language.ABAxisNeg;

        /// <summary>
        /// 机械手点动
        /// </summary>
        public string ToolArmJog { get; set; } = language.ToolArmJog;


        /// <summary>
        /// Page title text, read from the language resources at construction like the labels above.
        /// </summary>
        public string Title { get; set; } = language.TitleVirtualPanel;

    }

    /// <summary>
    /// Builds the item lists for one panel from a base address and one language snapshot, both
    /// fixed for the lifetime of the instance.
    /// </summary>
    class VirtualPanelModel
    {
        /// <summary>
        /// Prefix for every relative image path. A null value makes Path.Combine throw when a list
        /// is built, not in the constructor.
        /// </summary>
        string baseUri;
        /// <summary>
        /// Created once per model, so both lists built by one model carry labels from the same
        /// moment.
        /// </summary>
        VirtualPanelLanguageModel languageModel;

        public VirtualPanelModel(string baseUri)
        {
            this.baseUri = baseUri;
            this.languageModel = new VirtualPanelLanguageModel();
        }

        /// <summary>
        /// Returns nine indicator entries in a fixed order: the five axis lights and UCLP, then the
        /// two lock lights, then the absolute-mode light. IsOn starts at false, the bool default,
        /// and stays there until the first successful poll.
        /// </summary>
        public List<LightStatus> GetLightModel()
        {
            List<LightStatus> list = new List<LightStatus>();

            // Key GetXAxisZero paired with the X axis picture; the path stays relative until the
            // loop below.
            list.Add(new LightStatus()
            {
                Api = "GetXAxisZero",
                Image = VirtualPanelImage.XAxisZero,
            });
            list.Add(new LightStatus()
            {
                Api = "GetYAxisZero",
                Image = VirtualPanelImage.YAxisZero,
            });
            list.Add(new LightStatus()
            {
                Api = "GetZAxisZero",
                Image = VirtualPanelImage.ZAxisZero,
            });
            list.Add(new LightStatus()
            {
                Api = "GetFourAxisZero",
                Image = VirtualPanelImage.FourAxisZero,
            });
            list.Add(new LightStatus()
            {
                Api = "GetFiveAxisZero",
                Image = VirtualPanelImage.FiveAxisZero,
            });
            list.Add(new LightStatus()
            {
                Api = "GetUCLP",
                Image = VirtualPanelImage.UCLP,
            });
            // The two lock lights use the *Lock pictures, while the zero lights above use the
            // plain axis pictures of the same axes.
            list.Add(new LightStatus()
            {
                Api = "GetFourAxis",
                Image = VirtualPanelImage.FourAxis,
            });
            list.Add(new LightStatus()
            {
                Api = "GetFiveAxis",
                Image = VirtualPanelImage.FiveAxis,
            });
            list.Add(new LightStatus()
            {
                Api = "GetManualAbsolute",
                Image = VirtualPanelImage.ManualAbsolute,
            });

            // Resolving paths in a second pass keeps the entries above short. For a base ending in
            // a slash, such as B/, the X axis entry becomes B/Assets/Image/VirtualPanel/XAxis.png.
            // Only the new objects are changed; the static paths in VirtualPanelImage stay
            // relative.
            foreach (var item in list)
            {
                item.Image = System.IO.Path.Combine(baseUri, item.Image);
            }

            // The same LightStatus objects are later updated in place by the polling loop, so
            // their order here is also the order of the queries.
            return list;
        }

        /// <summary>
        /// Returns eleven function entries, each with a label from languageModel, a coloured
        /// ImageOn and its grey ImageOff. Labels are copied strings, so a later language change
        /// does not reach a list that already exists.
        /// </summary>
        public List<PLCStatus> GetPLCModel()
        {
            List < PLCStatus> list = new List<PLCStatus>();

            // Key GetSpindleCoolant; ImageOn is the coloured CTS picture and ImageOff its CTS_G
            // twin.
            list.Add(new PLCStatus()
            {
                Api = "GetSpindleCoolant",
                Text = languageModel.CTS,
                ImageOn = VirtualPanelImage.SpindleCoolant,
                ImageOff = VirtualPanelImage.SpindleCoolant_G,
            });
            list.Add(new PLCStatus()
            {
                Api = "GetFloorFlush",
                Text = languageModel.FloorFlush,
                ImageOn = VirtualPanelImage.FloorFlush,
                ImageOff = VirtualPanelImage.FloorFlush_G,
            });
            list.Add(new PLCStatus()
            {
                Api = "GetOilMist",
                Text = languageModel.OilMist,
                ImageOn = VirtualPanelImage.OilMist,
                ImageOff = VirtualPanelImage.OilMist_G,
            });
            list.Add(new PLCStatus()
            {
                Api = "GetMST",
                Text = languageModel.MST,
                ImageOn = VirtualPanelImage.MST,
                ImageOff = VirtualPanelImage.MST_G,
            });
            list.Add(new PLCStatus()
            {
                Api = "GetOVC",
                Text = languageModel.OVC,
                ImageOn = VirtualPanelImage.OVC,
                ImageOff = VirtualPanelImage.OVC_G,
            });
            list.Add(new PLCStatus()
            {
                Api = "GetMLK",
                Text = languageModel.MLK,
                ImageOn = VirtualPanelImage.MLK,
                ImageOff = VirtualPanelImage.MLK_G,
            });
            list.Add(new PLCStatus()
            {
                Api = "GetZAxisNeg",
                Text = languageModel.ZAxisNeg,
                ImageOn = VirtualPanelImage.ZAxisNeg,
                ImageOff = VirtualPanelImage.ZAxisNeg_G,
            });
            list.Add(new PLCStatus()
            {
                Api = "GetEdit",
                Text = languageModel.EditProtect,
                ImageOn = VirtualPanelImage.Edit,
                ImageOff = VirtualPanelImage.Edit_G,
            });
            list.Add(new PLCStatus()
            {
                Api = "GetRetract3D",
                Text = languageModel.Retract,
                ImageOn = VirtualPanelImage.Retract3D,
                ImageOff = VirtualPanelImage.Retract3D_G,
            });
            list.Add(new PLCStatus()
            {
                Api = "GetABNeg",
                Text = languageModel.ABAxisNeg,
                ImageOn = VirtualPanelImage.ABNeg,
                ImageOff = VirtualPanelImage.ABNeg_G,
            });
            // Last entry, key GetArmJOG; the list order here is also the order in which the poller
            // queries the functions.
            list.Add(new PLCStatus()
            {
                Api = "GetArmJOG",
                Text = languageModel.ToolArmJog,
                ImageOn = VirtualPanelImage.ArmJOG,
                ImageOff = VirtualPanelImage.ArmJOG_G,
            });

            // Both paths of every entry are prefixed in the same pass. With base B/, for example,
            // the coolant pair becomes B/Assets/Image/VirtualPanel/CTS.png and
            // B/Assets/Image/VirtualPanel/CTS_G.png.
            foreach(var item in list)
            {
                item.ImageOn = System.IO.Path.Combine(baseUri, item.ImageOn);
                item.ImageOff = System.IO.Path.Combine(baseUri, item.ImageOff);
            }

            // The caller owns the new list; polling later rewrites only IsOn on these objects.
            return list;
        }
    }
}
