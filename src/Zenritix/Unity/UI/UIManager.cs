/*
 * Abstract singleton that owns the UI hierarchy and a back chain of forms linked through LastPage.
 * Awake loads the UI Root prefab, finds its layer nodes and then calls the subclass Init. Show
 * takes a cached form by name or loads it through DicFormPaths on first use. It then closes
 * dialogues or the page according to the new form's type, links the form to the previous page and
 * makes it CurrentPage. Last steps back one link; CloseAll closes every cached form and empties
 * the chain.
 */
using System;
using Game;
using UnityEngine;
using System.Collections.Generic;
using DG.Tweening;
using Object = UnityEngine.Object;
using Zenritix.Debug;
using Zenritix.Unity.GameObjects;
using brinenor.unity.extension;
using jalriNor.Unity.GameObjects;

namespace Zenritix.Unity.UI
{
	/// <summary>
	/// UI页面管理器
	/// </summary>
	public abstract class UIManager : SingletonScript<UIManager>
	{
		protected Transform UIFormRoot;
		protected Transform UINormal;
		protected Transform UIFixed;
		protected Transform UIPopUp;
		protected Transform UIScripts;
		protected Transform TopCamera;
		public Camera uiCamera;
		public string currentName;
		public string lastName;

		protected Dictionary<string, string> DicFormPaths = new Dictionary<string, string>(); //所有UI窗体预设的路径
		protected Dictionary<string, BaseUIForm> allUIFormsOfName = new Dictionary<string, BaseUIForm>(); //缓存所有的UI窗体
		protected Dictionary<string, BaseUIForm> allUIFormsOfType = new Dictionary<string, BaseUIForm>(); //缓存所有的UI窗体
		[SerializeField]
		private BaseUIForm _currentPage;//当前页

		/// <summary>
		/// The setter also refreshes currentName and lastName, writing "null" when either form is
		/// absent.
		/// </summary>
		public BaseUIForm CurrentPage { 
			get {
				return _currentPage;
			} 
			set {
				_currentPage = value;
				if (value == null) {
					currentName = "null";
				} else {
					currentName = _currentPage.name;
				}
				
				if (value == null || value.LastPage == null) {
					lastName = "null";
				} else {
					lastName = value.LastPage.name;
				}
			}
		}//当前页

		protected UIManager()
		{

		}

		public abstract void Init();
		public override void Awake()
		{
			base.Awake();
			// Creates the UI root before the tag lookup below; that lookup throws a null reference
			// if no active object carries the UIRoot tag.
			InitUIFormRoot();
			UIFormRoot = GameObject.FindGameObjectWithTag("UIRoot").transform;
			UINormal = GameObjectTransformExtensions.FindChildRecursive(UIFormRoot.gameObject, "Normal");
			UIFixed = GameObjectTransformExtensions.FindChildRecursive(UIFormRoot.gameObject, "Fixed");
			UIPopUp = GameObjectTransformExtensions.FindChildRecursive(UIFormRoot.gameObject, "PopUp");
			UIScripts = GameObjectTransformExtensions.FindChildRecursive(UIFormRoot.gameObject, "_ScriptMgr");
			TopCamera = GameObjectTransformExtensions.FindChildRecursive(UIFormRoot.gameObject, "TopCamera");
			DontDestroyOnLoad(UIFormRoot);
			DontDestroyOnLoad(UINormal);
			DontDestroyOnLoad(UIFixed);
			DontDestroyOnLoad(UIPopUp);
			DontDestroyOnLoad(UIScripts);
			
			// Runs last, once every layer transform is set.
			Init();
		}

		public abstract void PreLoadUI ();		
		protected void InitUIFormRoot()
		{
			GameObject root = SingletonScript<ResourcesMgr>.Instance.LoadGo("Prefabs/UIPrefab/UI Root");
			uiCamera = root.FindChildRecursive("Camera").GetComponent<Camera>();
			root.name = root.name.Replace("(Clone)", string.Empty);
			DontDestroyOnLoad(root);
		}
		/// <summary>
		/// Returns null both when the form is missing and when it is not a T.
		/// </summary>
		public T Show<T>( string name, params object[] messages) where T : BaseUIForm
		{
			return Show(name, messages) as T;
		}
		/// <summary>
		/// 显示指定名称的UI窗体
		/// </summary>
		/// <param name="uiFormName">UI窗体预设的名称</param>
		/// <returns>是否加载成功</returns>
		public BaseUIForm Show(string uiFormName, params object[] messages)
		{
			BaseUIForm baseUiForm = GetPage(uiFormName);
			if (baseUiForm == null) {
				baseUiForm = LoadUIForm(uiFormName);
			}
			if (baseUiForm == null) {
				UnityEngine.Debug.LogError(uiFormName + " 不存在这个UI");
				return null;
			}
			// Worked case: the chain is Page A, then Dialogue B, then Dialogue C. Showing Page D
			// closes C and B, unwinds CurrentPage to A, then closes A; D's LastPage becomes A.
			// Showing Dialogue E instead unwinds to A and calls OnBack on A if it is a
			// FullScreenUIForm, leaving A open; E's LastPage becomes A.
			switch (baseUiForm.Type.formType) {
				case UIFormType.Page:
					while (CurrentPage != null && CurrentPage.FormType == UIFormType.Dialogue) {
						CurrentPage.Close();
						CurrentPage = CurrentPage.LastPage;
					}
					if (CurrentPage != null && CurrentPage.FormType == UIFormType.Page) {
						CurrentPage.Close();
					}
					break;
				case UIFormType.Dialogue:
					while (CurrentPage != null && CurrentPage.FormType == UIFormType.Dialogue) {
						CurrentPage.Close();
						CurrentPage = CurrentPage.LastPage;
					}
					if (CurrentPage != null && CurrentPage.FormType == UIFormType.Page &&
						CurrentPage is FullScreenUIForm) {
						((FullScreenUIForm)CurrentPage).OnBack();
					}
					break;
				case UIFormType.Fixed:
				case UIFormType.TopCamera:
					break;
			}
			// Fixed and TopCamera forms are shown without touching CurrentPage or LastPage, so
			// they stay outside the back chain.
			if (baseUiForm.FormType != UIFormType.Fixed && baseUiForm.FormType != UIFormType.TopCamera) {
				// A page shown again keeps the page it came from.
				if (CurrentPage != baseUiForm)
					baseUiForm.LastPage = CurrentPage;
				CurrentPage = baseUiForm;
				
			}
			baseUiForm.Show(messages);
			return baseUiForm;
		}

		public void Close(string name)
		{
			// Only cached forms are closed; clearing LastPage cuts the form out of the back chain.
			BaseUIForm form = GetPage(name);
			if (form) {
				form.Close();
				form.LastPage = null;
			}
		}

		/// <summary>
		/// Looks up by class name and, on a miss, loads using the class name as the form name. This
		/// works only where a DicFormPaths key equals the form's class name.
		/// </summary>
		public T GetPage<T>() where T : BaseUIForm
		{
			BaseUIForm form;
			allUIFormsOfType.TryGetValue(typeof(T).Name, out form);
			if (!form) {
				form = LoadUIForm(typeof(T).Name);
			}
			if (form)
				return form as T;
			return null;
		}

		public BaseUIForm GetPage(string name)
		{
			BaseUIForm baseUi;
			allUIFormsOfName.TryGetValue(name, out baseUi);
			return baseUi;
		}
		/// <summary>
		/// 加载UI窗体
		/// </summary>
		/// <param name="uiFormName"></param>
		/// <returns></returns>
		protected BaseUIForm LoadUIForm(string uiFormName)
		{
			// Returns the cached instance for a known name; otherwise it loads, reparents, hides
			// and registers a new one.
			BaseUIForm baseUiForm = null; //窗体基类
			allUIFormsOfName.TryGetValue(uiFormName, out baseUiForm);

			if (baseUiForm != null) {
				return baseUiForm;
			}
			string path = null; //UI窗体路径
			GameObject goCloneUIPrefabs = null; //创建的UI克隆体预设

			DicFormPaths.TryGetValue(uiFormName, out path);
			if (!string.IsNullOrEmpty(path)) {
				goCloneUIPrefabs = SingletonScript<ResourcesMgr>.Instance.LoadGo(path);
				if (goCloneUIPrefabs != null)
					goCloneUIPrefabs.name = goCloneUIPrefabs.name.Replace("(Clone)", string.Empty);
			} 
			// Returns null when no path is registered, when the prefab fails to load, or when
			// Awake has not yet set UIFormRoot.
			if (UIFormRoot != null && goCloneUIPrefabs != null) {
				baseUiForm = goCloneUIPrefabs.GetComponent<BaseUIForm>();
				if (baseUiForm == null) {
					Debuger.Log("baseUiForm==null! 请先确认窗体预设对象上是否加载了baseUIForm的子脚本！参数uiFormName==" + uiFormName);
					return null;
				}
				// A form matching none of these classes keeps whatever parent it was loaded with.
				if (baseUiForm is FullScreenUIForm) {
					goCloneUIPrefabs.transform.SetParent(UINormal, false);
				} else if (baseUiForm is FixedUIForm) {
					goCloneUIPrefabs.transform.SetParent(UIFixed, false);
				} else if (baseUiForm is PopUpUIForm) {
					goCloneUIPrefabs.transform.SetParent(UIPopUp, false);
				} else if (baseUiForm is TopCameraUIForm) {
					goCloneUIPrefabs.transform.SetParent(TopCamera, false);
				}
				
				// Forms are cached inactive until shown.
				goCloneUIPrefabs.SetActive(false);

				// Forms sharing a class (the plain Page/Dlg/Fixed views) keep the first one
				// registered by type; GetPage<T> is asked only for forms of their own class.
				try {
					allUIFormsOfName.Add(uiFormName, baseUiForm);
				} catch (Exception e) {
					UnityEngine.Debug.Log("allUIFormsOfName: " + baseUiForm.GetType().Name);
					UnityEngine.Debug.LogError(e.StackTrace);
				}
				try {
					allUIFormsOfType.TryAdd(baseUiForm.GetType().Name, baseUiForm);
				} catch (Exception e) {
					UnityEngine.Debug.Log("allUIFormsOfType: " + baseUiForm.GetType().Name);
					UnityEngine.Debug.LogError(e.StackTrace);
				}
				return baseUiForm;
			}
			Debuger.Log("UIFormRoot==null 或者 goCloneUIPrefabs==null! 请检查参数uiFormName=" + uiFormName);
			Debuger.Log("出现不可预估的错误，请检查参数uiFormName=" + uiFormName);
			return null;
		}
		//返回上一级页面
		public void Last()
		{
			// Needs a LastPage, so the first page in the chain cannot be backed out of. The
			// restored page keeps its own LastPage, so repeated calls walk further back.
			if (CurrentPage != null && CurrentPage.LastPage != null) {
				CurrentPage.Close();
				CurrentPage = CurrentPage.LastPage;
				if (CurrentPage != null) {
					CurrentPage.Show();
				}
			}
		}
		//关闭所有UI
		public void CloseAll()
		{
			GlobalData.Instance.frozeClick = false;
			// Close does not change the dictionary, so enumerating its keys while closing is
			// allowed.
			foreach (var key in allUIFormsOfName.Keys) {
				Close(key);
			}
			// Cleared so the next Show starts a fresh chain.
			CurrentPage = null;
		}

		//返回键
		public void ClickBackKey()
		{
			// Does nothing when no form is current.
			if (CurrentPage != null) {
				CurrentPage.ClickBackKey();
			}
		}
	}
}
