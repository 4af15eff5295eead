using UnityEngine;
using FenviRenV2.Data;
using FenviRenV2.Utils;
using FenviRenV2.MessageBox;
namespace FenviRenV2.Engine
{
    public class ApplicationManager
    {    
        #region SYSTEM INFO
        /// <summary>
        /// The model number depends only on the current root folder name. Only "FenviRen-China"
        /// gives 1001; every other region, including the default, gives 1002.
        /// </summary>
        static public int model
        {
            get
            {
                if(DataManager.Persistent.ROOT_PATH_NAME == "FenviRen-China")
                {
                    return 1001;
                }
                else
                {
                    return 1002;
                }
            }            
        }

        /// <summary>
        /// The property name is spelled "paltform", and the Lua binding uses that same name, so
        /// renaming it here also means renaming it in the generated wrapper and in the scripts.
        /// </summary>
        static public string paltform
        {
            get;
            set;
        } = "PC";
        #endregion

        #region BASIC INTERFACE
        /// <summary>
        /// Only the "local" setting is handled, and other names are ignored. Unknown region codes
        /// fall back to the default folder, so the root path always changes on a "local" call. Code
        /// is matched case-sensitively.
        /// </summary>
        static public void SetSetting(string name, string value)
        {
            switch(name)
            {
                case "local":
                    if(value == "cn")
                    {
                        DataManager.Persistent.ROOT_PATH_NAME = "FenviRen-China";
                    }
                    else if(value == "eu")
                    {
                        DataManager.Persistent.ROOT_PATH_NAME = "FenviRen-Europe";
                    }
                    else if(value == "us")
                    {
                        DataManager.Persistent.ROOT_PATH_NAME = "FenviRen-America";
                    }
                    else
                    {
                        DataManager.Persistent.ROOT_PATH_NAME = "FenviRen-Default";
                    }
                    break;
            }

        }

        static public string GetSetting(string name)
        {
            return "";
        }

        static public float GetConfig(string name)
        {

            return 0.0f;
        }

        static public string GetUpdateFilePath()
        {
            return "";
        }

        /// <summary>
        /// The root path follows ROOT_PATH_NAME, so call SetSetting("local", ...) before reading
        /// it.
        /// </summary>
        static public string GetRootPath()
        {
            return DataManager.Persistent.RootPath;
        }

        /// <summary>
        /// Application.Quit has no effect in the Unity editor.
        /// </summary>
        static public void Quit()
        {
            Application.Quit();
        }
        #endregion
    }
   
}
