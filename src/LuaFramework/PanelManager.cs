/*
 * Loads UI prefabs through ResManager, places each instance under a scene canvas, and later closes
 * it by finding and destroying the child with the same name. Parent and FormParent find their
 * canvas objects by name the first time they are used and keep the result. Names ending in Panel
 * go to the panel canvas and names ending in Form go to the form canvas; any other name uses the
 * caller's parent.
 */
using System;
using UnityEngine;
using LuaInterface;

namespace LuaFramework
{
    public class PanelManager : Manager
    {
        private Transform parent;
        private Transform formParent;
        /// <summary>
        /// 得到场景UI
        /// </summary>
        public Transform Parent
        {
            get
            {
                // If no canvas object is found, the field stays null, so the lookup runs again on
                // the next access.
                if (parent == null)
                {
                    GameObject go = GameObject.Find("CanvasPanel");
                    if (go != null)
                    {
                        parent = go.transform;
                    }
                }

                return parent;
            }
        }

        /// <summary>
        /// 获取弹窗UI
        /// </summary>
        public Transform FormParent
        {
            get
            {
                if (formParent == null)
                {
                    GameObject go = GameObject.Find("CanvasForm");
                    if (go != null)
                    {
                        formParent = go.transform;
                    }
                }

                return formParent;
            }
        }

        /// <summary>
        /// 载入面板
        /// </summary>
        public void CreatePanel(string name, LuaFunction func = null)
        {
            // The Panel suffix is added here, so "Main" loads the bundle
            // ui/panels/mainpanel.unity3d and the asset MainPanel.
            _CreateView(name, "Panels/", "Panel", Parent, func);
        }

        /// <summary>
        /// 创建UI界面
        /// </summary>
        public void CreateView(string fullName, LuaFunction func = null, Transform parent = null)
        {
            if (fullName.EndsWith("Panel"))
            {
                _CreateView(fullName, "Panels/", "", parent ? parent : Parent, func);
            }
            else if (fullName.EndsWith("Form"))
            {
                _CreateView(fullName, "Forms/", "", parent ? parent : FormParent, func);
            }
            else
            {
                // With no parent given, the instance stays at the scene root and gets no
                // LuaBehaviour.
                _CreateView(fullName, "Parts/", "", parent, func);
            }
        }

        private void _CreateView(string name , string folder, string type, Transform curParent, LuaFunction func = null)
        {
            string assetName = name + type;
            // For example, "Shop" with "Forms/" and an empty type gives ui/forms/shop.unity3d,
            // because the whole path is lowercased again in the call.
            string path = "ui/" + folder + (name.ToLower()) + type + ".unity3d"; //不能有大写
            ResManager.LoadPrefab(path.ToLower(),assetName, delegate (UnityEngine.Object[] objs) {
                // This callback runs once loading finishes; an empty result or a first asset that
                // is not a GameObject ends it without calling func.
                if (objs.Length == 0) return;
                GameObject go = objs[0] as GameObject;
                if (go == null) return;
                GameObject panel = GameObject.Instantiate(go);
                // The instance takes the asset name so that ClosePanel and CloseView can find it
                // by that name.
                panel.name = assetName;
                if(curParent != null)
                {
                    panel.transform.SetParent(curParent, false);
                    panel.transform.localScale = Vector3.one;
                    panel.transform.localPosition = Vector3.zero;
                    panel.AddComponent<LuaBehaviour>();
                }
                if (func != null)
                {
                    // func gets the new instance after it has been placed.
                    func.Call(panel);
                }

                LogManager.DebugLogWarning("CreatePanel::>> " + name + " " + go);
            }
            );
        }

        public void ClosePanel(string name)
        {
            string panelName = name + "Panel";
            if (Parent == null) return;
            var panel = Parent.Find(panelName);
            if (panel == null) return;
            Destroy(panel.gameObject);
        }

        //for common
        public void CloseView(string viewName, Transform parent = null)
        {
            Transform tempTransform = parent;
            // Without a parent, a Form or Panel name searches its fixed layer, as CreateView puts it.
            if (viewName.EndsWith("Form"))
            {
                tempTransform = parent ? parent : FormParent;
            }
            else if(viewName.EndsWith("Panel"))
            {
                tempTransform = parent ? parent : Parent;
            }
            // A name that ends in neither Form nor Panel, given with no parent, returns here.
            if (tempTransform == null)
            {
                return;
            }
            Transform view = tempTransform.Find(viewName);
            if (view == null) return;
            Destroy(view.gameObject);
        }
    }
}
