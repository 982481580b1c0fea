// Stand-in for Telerik's input controls: RadTextBox, RadNumericTextBox, RadDateInput and the date/time
// pickers, RadButton, RadUpload, RadEditor, RadImageEditor. Each posts its value under its UniqueID
// like the System.Web controls (RadTextBox: <UniqueID>=<text>; RadNumericTextBox: the number;
// pickers: the date as yyyy-MM-dd, yyyy-MM-dd HH:mm or HH:mm; RadEditor: the HTML content).
// RadButton runs its OnClientClicked handler on a click and posts back only with AutoPostBack (the default).
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Globalization;
using System.IO;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace Telerik.Web.UI
{
    public enum InputMode { SingleLine, MultiLine, Password }
    public enum NumericType { Number, Currency, Percent }

    /// <summary>Shared base of the stand-in's text inputs: an &lt;input&gt; (or &lt;textarea&gt;) with id = ClientID, name = UniqueID.</summary>
    [ValidationProperty("Text")]
    [DefaultProperty("Text")]
    public class RadInputControl : WebControl, IPostBackDataHandler, IEditableTextControl
    {
        private static readonly object EventTextChanged = new object();

        public RadInputControl() : base(HtmlTextWriterTag.Input) { }

        public virtual string Text { get { return (string)ViewState["Text"] ?? string.Empty; } set { ViewState["Text"] = value; } }
        public bool ReadOnly { get { return (bool?)ViewState["ReadOnly"] ?? false; } set { ViewState["ReadOnly"] = value; } }
        public int MaxLength { get; set; }
        public int Rows { get; set; }
        public int Columns { get; set; }
        public bool Wrap { get; set; } = true;
        public bool AutoPostBack { get; set; }
        public bool CausesValidation { get; set; }
        public string ValidationGroup { get; set; }
        public string EmptyMessage { get; set; }
        public string Label { get; set; }
        public string Skin { get; set; }
        public bool SelectionOnFocus { get; set; }
        public string InvalidStyleDuration { get; set; }
        public string AutoCompleteType { get; set; }

        /// <summary>
        /// The client handlers set here are never written into the markup, so none of them runs.
        /// Telerik attaches each one to the matching client event of the input.
        /// </summary>
        [PersistenceMode(PersistenceMode.InnerProperty)]
        public InputClientEvents ClientEvents { get; } = new InputClientEvents();

        public event EventHandler TextChanged { add { Events.AddHandler(EventTextChanged, value); } remove { Events.RemoveHandler(EventTextChanged, value); } }

        protected virtual bool Multiline { get { return false; } }
        protected virtual string InputType { get { return "text"; } }
        protected virtual string DisplayText { get { return Text; } }
        protected virtual void SetPosted(string value) { Text = value; }

        public virtual bool LoadPostData(string postDataKey, NameValueCollection postCollection)
        {
            var posted = postCollection[UniqueID];
            if (posted == null || ReadOnly || !Enabled) return false;
            var old = Text;
            SetPosted(posted);
            return old != Text;
        }

        public virtual void RaisePostDataChangedEvent()
        {
            if (CausesValidation && Page != null) Page.Validate(ValidationGroup);
            var h = (EventHandler)Events[EventTextChanged];
            if (h != null) h(this, EventArgs.Empty);
        }

        protected override void OnPreRender(EventArgs e)
        {
            base.OnPreRender(e);
            Shim.Register(Page);
            if (Page != null) Page.RegisterRequiresPostBack(this);
        }

        protected override void Render(HtmlTextWriter writer)
        {
            writer.AddAttribute(HtmlTextWriterAttribute.Id, ClientID);
            writer.AddAttribute(HtmlTextWriterAttribute.Name, UniqueID);
            writer.AddAttribute("data-rad", "input");
            writer.AddAttribute(HtmlTextWriterAttribute.Class, ("riTextBox " + CssClass).Trim());
            if (!Enabled) writer.AddAttribute(HtmlTextWriterAttribute.Disabled, "disabled");
            if (ReadOnly) writer.AddAttribute(HtmlTextWriterAttribute.ReadOnly, "readonly");
            if (MaxLength > 0) writer.AddAttribute(HtmlTextWriterAttribute.Maxlength, MaxLength.ToString(CultureInfo.InvariantCulture));
            if (!string.IsNullOrEmpty(EmptyMessage)) writer.AddAttribute("placeholder", EmptyMessage);
            if (ToolTip.Length > 0) writer.AddAttribute(HtmlTextWriterAttribute.Title, ToolTip);
            if (!Width.IsEmpty) writer.AddStyleAttribute(HtmlTextWriterStyle.Width, Width.ToString());
            if (!Height.IsEmpty) writer.AddStyleAttribute(HtmlTextWriterStyle.Height, Height.ToString());
            foreach (string key in Style.Keys) writer.AddStyleAttribute(key, Style[key]);
            foreach (string key in Attributes.Keys) if (key != "style") writer.AddAttribute(key, Attributes[key]);
            if (AutoPostBack && Page != null) writer.AddAttribute(HtmlTextWriterAttribute.Onchange, Page.ClientScript.GetPostBackEventReference(this, string.Empty));
            if (Multiline)
            {
                if (Rows > 0) writer.AddAttribute(HtmlTextWriterAttribute.Rows, Rows.ToString(CultureInfo.InvariantCulture));
                if (Columns > 0) writer.AddAttribute(HtmlTextWriterAttribute.Cols, Columns.ToString(CultureInfo.InvariantCulture));
                if (!Wrap) writer.AddAttribute(HtmlTextWriterAttribute.Wrap, "off");
                writer.RenderBeginTag(HtmlTextWriterTag.Textarea);
                writer.WriteEncodedText(DisplayText);
                writer.RenderEndTag();
            }
            else
            {
                writer.AddAttribute(HtmlTextWriterAttribute.Type, InputType);
                if (InputType != "password") writer.AddAttribute(HtmlTextWriterAttribute.Value, DisplayText);
                writer.RenderBeginTag(HtmlTextWriterTag.Input);
                writer.RenderEndTag();
            }
        }
    }

    public class InputClientEvents
    {
        public string OnValueChanged { get; set; }
        public string OnKeyPress { get; set; }
        public string OnBlur { get; set; }
        public string OnFocus { get; set; }
        public string OnLoad { get; set; }
        public string OnValueChanging { get; set; }
        public string OnError { get; set; }
        public string OnIconClick { get; set; }
    }

    public class RadTextBox : RadInputControl
    {
        public InputMode TextMode { get; set; }
        protected override bool Multiline { get { return TextMode == InputMode.MultiLine; } }
        protected override string InputType { get { return TextMode == InputMode.Password ? "password" : "text"; } }
        public bool Resize { get; set; }

        /// <summary>The box's icon (not rendered).</summary>
        [PersistenceMode(PersistenceMode.InnerProperty)]
        public TextBoxIcon Icon { get; } = new TextBoxIcon();
    }

    public class TextBoxIcon
    {
        public string PrimaryIconCssClass { get; set; }
    }

    /// <summary>The spin buttons' step (no spin buttons are rendered).</summary>
    public class IncrementSettings
    {
        public double Step { get; set; } = 1;
    }

    public class NumberFormatSettings
    {
        public int DecimalDigits { get; set; } = 2;
        /// <summary>
        /// The separators, group sizes and patterns are never applied. Text always holds the number
        /// in invariant form, whereas Telerik displays it with these format settings.
        /// </summary>
        public string GroupSeparator { get; set; }
        public string DecimalSeparator { get; set; }
        public int GroupSizes { get; set; }
        public bool AllowRounding { get; set; } = true;
        public bool KeepNotRoundedValue { get; set; }
        public string PositivePattern { get; set; }
        public string NegativePattern { get; set; }
    }

    [ValidationProperty("Text")]
    public class RadNumericTextBox : RadInputControl
    {
        [PersistenceMode(PersistenceMode.InnerProperty)]
        public NumberFormatSettings NumberFormat { get; } = new NumberFormatSettings();

        public NumericType Type { get; set; }
        public double MinValue { get; set; } = -70368744177664;
        public double MaxValue { get; set; } = 70368744177664;
        public bool ShowSpinButtons { get; set; }
        public double IncrementSettingsStep { get; set; }

        [PersistenceMode(PersistenceMode.InnerProperty)]
        public IncrementSettings IncrementSettings { get; } = new IncrementSettings();

        public double? Value
        {
            get
            {
                double d;
                return double.TryParse(Text, NumberStyles.Float, CultureInfo.InvariantCulture, out d) || double.TryParse(Text, NumberStyles.Float, CultureInfo.CurrentCulture, out d) ? d : (double?)null;
            }
            set { Text = value.HasValue ? Round(value.Value).ToString(CultureInfo.InvariantCulture) : string.Empty; }
        }

        public double DbValue { get { return Value ?? 0; } set { Value = value; } }

        private double Round(double v)
        {
            v = Math.Max(MinValue, Math.Min(MaxValue, v));
            return NumberFormat.AllowRounding ? Math.Round(v, NumberFormat.DecimalDigits) : v;
        }

        public override string Text
        {
            get { return base.Text; }
            set
            {
                double d;
                if (!string.IsNullOrEmpty(value) && (double.TryParse(value, NumberStyles.Float, CultureInfo.InvariantCulture, out d) || double.TryParse(value, NumberStyles.Float, CultureInfo.CurrentCulture, out d)))
                    base.Text = Round(d).ToString(CultureInfo.InvariantCulture);
                else base.Text = string.IsNullOrEmpty(value) ? string.Empty : value;
            }
        }
    }

    public class RadMaskedTextBox : RadInputControl
    {
        public string Mask { get; set; }
        public string DisplayMask { get; set; }
        /// <summary>
        /// This returns Text unchanged and never applies Mask. In Telerik, Text holds the value
        /// without the mask's literal characters and TextWithLiterals adds them back.
        /// </summary>
        public string TextWithLiterals { get { return Text; } }
    }

    // ---------------- dates ----------------

    public class RadDateInput : RadInputControl
    {
        /// <summary>
        /// Neither format is used here: Text always follows PostFormat. Telerik uses these
        /// properties for the shown text and the edited text.
        /// </summary>
        public string DisplayDateFormat { get; set; }
        public string DateFormat { get; set; }
        public DateTime MinDate { get; set; } = new DateTime(1980, 1, 1);
        public DateTime MaxDate { get; set; } = new DateTime(2099, 12, 31);
        internal string PostFormat = "yyyy-MM-dd";

        public DateTime? SelectedDate
        {
            get { return (DateTime?)ViewState["SelectedDate"]; }
            set { ViewState["SelectedDate"] = value; }
        }

        public DateTime? DbSelectedDate { get { return SelectedDate; } set { SelectedDate = value; } }
        public bool IsEmpty { get { return !SelectedDate.HasValue; } }
        public void Clear() { SelectedDate = null; }

        public override string Text
        {
            get { return SelectedDate.HasValue ? SelectedDate.Value.ToString(PostFormat, CultureInfo.InvariantCulture) : string.Empty; }
            set { SetPosted(value); }
        }

        protected override void SetPosted(string value)
        {
            DateTime d;
            if (string.IsNullOrWhiteSpace(value)) SelectedDate = null;
            else if (DateTime.TryParseExact(value.Trim(), new[] { "yyyy-MM-dd", "yyyy-MM-dd HH:mm", "yyyy-MM-dd HH:mm:ss", "yyyy-MM-ddTHH:mm", "HH:mm", "HH:mm:ss" }, CultureInfo.InvariantCulture, DateTimeStyles.None, out d)
                || DateTime.TryParse(value, CultureInfo.CurrentCulture, DateTimeStyles.None, out d))
                SelectedDate = d;
        }
    }

    public class RadDatePicker : WebControl, IPostBackDataHandler
    {
        private readonly RadDateInput _input = new RadDateInput();
        private static readonly object EventSelectedDateChanged = new object();

        public RadDatePicker() : base(HtmlTextWriterTag.Span) { }

        [PersistenceMode(PersistenceMode.InnerProperty)]
        public RadDateInput DateInput { get { return _input; } }

        [PersistenceMode(PersistenceMode.InnerProperty)]
        public AnimationSettings Calendar { get; } = new AnimationSettings();

        protected virtual string PostFormat { get { return "yyyy-MM-dd"; } }
        protected virtual string HtmlType { get { return "date"; } }

        public DateTime? SelectedDate { get { return (DateTime?)ViewState["SelectedDate"]; } set { ViewState["SelectedDate"] = value; } }
        public DateTime? DbSelectedDate { get { return SelectedDate; } set { SelectedDate = value; } }
        /// <summary>
        /// These limits are not checked against posted or assigned dates, so any parsed date is
        /// kept. Telerik treats a date outside MinDate and MaxDate as invalid.
        /// </summary>
        public DateTime MinDate { get; set; } = new DateTime(1980, 1, 1);
        public DateTime MaxDate { get; set; } = new DateTime(2099, 12, 31);
        public bool IsEmpty { get { return !SelectedDate.HasValue; } }
        public bool AutoPostBack { get; set; }
        public string Skin { get; set; }
        /// <summary>
        /// Culture is ignored because parsing falls back to the server's current culture. Telerik
        /// uses it for the picker's calendar and date format.
        /// </summary>
        public string Culture { get; set; }
        public void Clear() { SelectedDate = null; }

        public event EventHandler SelectedDateChanged { add { Events.AddHandler(EventSelectedDateChanged, value); } remove { Events.RemoveHandler(EventSelectedDateChanged, value); } }

        public bool LoadPostData(string postDataKey, NameValueCollection postCollection)
        {
            var posted = postCollection[UniqueID];
            if (posted == null) return false;
            var old = SelectedDate;
            _input.PostFormat = PostFormat;
            _input.Text = posted;
            SelectedDate = _input.SelectedDate;
            return old != SelectedDate;
        }

        public void RaisePostDataChangedEvent()
        {
            var h = (EventHandler)Events[EventSelectedDateChanged];
            if (h != null) h(this, EventArgs.Empty);
        }

        protected override void OnPreRender(EventArgs e)
        {
            base.OnPreRender(e);
            if (Page != null) Page.RegisterRequiresPostBack(this);
        }

        protected override void Render(HtmlTextWriter writer)
        {
            writer.AddAttribute(HtmlTextWriterAttribute.Type, HtmlType);
            writer.AddAttribute(HtmlTextWriterAttribute.Id, ClientID);
            writer.AddAttribute(HtmlTextWriterAttribute.Name, UniqueID);
            writer.AddAttribute("data-rad", "input");
            writer.AddAttribute(HtmlTextWriterAttribute.Value, SelectedDate.HasValue ? SelectedDate.Value.ToString(PostFormat, CultureInfo.InvariantCulture) : string.Empty);
            if (!Enabled) writer.AddAttribute(HtmlTextWriterAttribute.Disabled, "disabled");
            if (AutoPostBack && Page != null) writer.AddAttribute(HtmlTextWriterAttribute.Onchange, Page.ClientScript.GetPostBackEventReference(this, string.Empty));
            writer.RenderBeginTag(HtmlTextWriterTag.Input);
            writer.RenderEndTag();
        }
    }

    public class RadDateTimePicker : RadDatePicker
    {
        protected override string PostFormat { get { return "yyyy-MM-ddTHH:mm"; } }
        protected override string HtmlType { get { return "datetime-local"; } }
        [PersistenceMode(PersistenceMode.InnerProperty)]
        public AnimationSettings TimeView { get; } = new AnimationSettings();
    }

    public class RadTimePicker : RadDatePicker
    {
        protected override string PostFormat { get { return "HH:mm"; } }
        protected override string HtmlType { get { return "time"; } }
        public TimeSpan? SelectedTime
        {
            get { return SelectedDate.HasValue ? SelectedDate.Value.TimeOfDay : (TimeSpan?)null; }
            set { SelectedDate = value.HasValue ? DateTime.Today.Add(value.Value) : (DateTime?)null; }
        }
        [PersistenceMode(PersistenceMode.InnerProperty)]
        public AnimationSettings TimeView { get; } = new AnimationSettings();
    }

    // ---------------- buttons ----------------

    public enum ButtonToggleType { None, CheckBox, Radio, CustomToggle }
    public enum RadButtonType { StandardButton, LinkButton, SkinnedButton, ToggleButton }

    public class RadButtonToggleState
    {
        public string Text { get; set; }
        public string Value { get; set; }
        public string PrimaryIconCssClass { get; set; }
        public string CssClass { get; set; }
        public bool Selected { get; set; }
    }

    public class RadButtonToggleStateCollection : List<RadButtonToggleState> { }

    public class RadButtonIcon
    {
        public string PrimaryIconUrl { get; set; }
        public string PrimaryIconCssClass { get; set; }
        public bool PrimaryIconLeft { get; set; }
        public bool PrimaryIconTop { get; set; }
    }

    /// <summary>Stand-in for Telerik's RadButton: a submit button that first calls OnClientClicked(sender, args)
    /// and posts only with AutoPostBack, or a check box when ToggleType is CheckBox/Radio.</summary>
    public class RadButton : Button
    {
        [PersistenceMode(PersistenceMode.InnerProperty)]
        public RadButtonToggleStateCollection ToggleStates { get; } = new RadButtonToggleStateCollection();
        [PersistenceMode(PersistenceMode.InnerProperty)]
        public RadButtonIcon Icon { get; } = new RadButtonIcon();
        [PersistenceMode(PersistenceMode.InnerProperty)]
        public RadButtonIcon Image { get; } = new RadButtonIcon();

        public ButtonToggleType ToggleType { get; set; }
        public RadButtonType ButtonType { get; set; }
        public string GroupName { get; set; }
        public string Value { get; set; }
        public string Skin { get; set; }
        public bool AutoPostBack { get; set; } = true;
        /// <summary>
        /// SingleClick and SingleClickText are ignored here. Telerik disables the button after the
        /// first click and shows SingleClickText until the postback finishes.
        /// </summary>
        public bool SingleClick { get; set; }
        public string SingleClickText { get; set; }
        public bool Checked { get { return (bool?)ViewState["Checked"] ?? false; } set { ViewState["Checked"] = value; } }
        public int SelectedToggleStateIndex { get; set; }
        /// <summary>
        /// NavigateUrl and Target are never rendered, so a click always behaves as a submit.
        /// Telerik's RadButton navigates to NavigateUrl when one is set.
        /// </summary>
        public string NavigateUrl { get; set; }
        public string Target { get; set; }
        public string OnClientClicked { get; set; }

        public event EventHandler CheckedChanged;

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            if (ToggleType != ButtonToggleType.None && Page != null && Page.IsPostBack && Enabled)
            {
                bool posted = Page.Request.Form[UniqueID + "$chk"] != null;
                if (posted != Checked) { Checked = posted; if (CheckedChanged != null) CheckedChanged(this, EventArgs.Empty); }
            }
        }

        protected override void Render(HtmlTextWriter writer)
        {
            if (ToggleType == ButtonToggleType.None)
            {
                // OnClientClicked runs first; without AutoPostBack the click goes no further.
                if (!string.IsNullOrEmpty(OnClientClicked)) OnClientClick = OnClientClicked + "(this, null);" + OnClientClick;
                if (!AutoPostBack) OnClientClick += "return false;";
                base.Render(writer);
                return;
            }
            // Every toggle type except Radio becomes a single check box, and ToggleStates is never
            // read. Telerik's CustomToggle instead cycles through the states in ToggleStates.
            writer.AddAttribute(HtmlTextWriterAttribute.Type, ToggleType == ButtonToggleType.Radio ? "radio" : "checkbox");
            writer.AddAttribute(HtmlTextWriterAttribute.Id, ClientID);
            writer.AddAttribute(HtmlTextWriterAttribute.Name, UniqueID + "$chk");
            writer.AddAttribute("data-rad", "input");
            if (Checked) writer.AddAttribute(HtmlTextWriterAttribute.Checked, "checked");
            if (!Enabled) writer.AddAttribute(HtmlTextWriterAttribute.Disabled, "disabled");
            writer.RenderBeginTag(HtmlTextWriterTag.Input);
            writer.RenderEndTag();
            if (!string.IsNullOrEmpty(Text)) writer.WriteEncodedText(Text);
        }
    }

    // ---------------- upload ----------------

    public class UploadedFile
    {
        private readonly HttpPostedFile _file;
        internal UploadedFile(HttpPostedFile file) { _file = file; }
        public Stream InputStream { get { return _file.InputStream; } }
        public string FileName { get { return _file.FileName; } }
        public int ContentLength { get { return _file.ContentLength; } }
        public string ContentType { get { return _file.ContentType; } }
        public string GetName() { return Path.GetFileName(_file.FileName); }
        public string GetNameWithoutExtension() { return Path.GetFileNameWithoutExtension(_file.FileName); }
        public string GetExtension() { return Path.GetExtension(_file.FileName); }
        public void SaveAs(string fileName) { _file.SaveAs(fileName); }
        public void SaveAs(string fileName, bool overwrite) { if (overwrite || !File.Exists(fileName)) _file.SaveAs(fileName); }
    }

    public class UploadedFileCollection : ReadOnlyCollection<UploadedFile>
    {
        public UploadedFileCollection(IList<UploadedFile> list) : base(list) { }
    }

    /// <summary>Stand-in for RadUpload / RadAsyncUpload: file inputs named "&lt;UniqueID&gt;file&lt;n&gt;".</summary>
    public class RadUpload : WebControl
    {
        public RadUpload() : base(HtmlTextWriterTag.Div) { }
        public int InitialFileInputsCount { get; set; } = 1;
        /// <summary>
        /// MaxFileInputsCount and MultipleFileSelection are ignored: only InitialFileInputsCount
        /// single-file inputs are rendered, with at least one.
        /// </summary>
        public int MaxFileInputsCount { get; set; }
        /// <summary>
        /// MaxFileSize, AllowedFileExtensions and AllowedMimeTypes are never checked. Every
        /// non-empty posted file goes into UploadedFiles and InvalidFiles stays empty, whereas
        /// Telerik moves files that fail these checks into InvalidFiles.
        /// </summary>
        public int MaxFileSize { get; set; }
        [TypeConverter(typeof(StringArrayConverter))]
        public string[] AllowedFileExtensions { get; set; }
        [TypeConverter(typeof(StringArrayConverter))]
        public string[] AllowedMimeTypes { get; set; }
        public string ControlObjectsVisibility { get; set; }
        public string Skin { get; set; }
        public bool MultipleFileSelection { get; set; }

        public UploadedFileCollection UploadedFiles
        {
            get
            {
                var list = new List<UploadedFile>();
                if (Context != null)
                {
                    var files = Context.Request.Files;
                    for (int i = 0; i < files.Count; i++)
                        if (files.AllKeys[i] != null && files.AllKeys[i].StartsWith(UniqueID + "file", StringComparison.Ordinal) && files[i].ContentLength > 0)
                            list.Add(new UploadedFile(files[i]));
                }
                return new UploadedFileCollection(list);
            }
        }

        public UploadedFileCollection InvalidFiles { get { return new UploadedFileCollection(new List<UploadedFile>()); } }

        protected override void OnPreRender(EventArgs e)
        {
            base.OnPreRender(e);
            var form = Page == null ? null : Page.Form;
            if (form != null && string.IsNullOrEmpty(form.Enctype)) form.Enctype = "multipart/form-data";
        }

        protected override void RenderContents(HtmlTextWriter writer)
        {
            for (int i = 0; i < Math.Max(1, InitialFileInputsCount); i++)
            {
                writer.AddAttribute(HtmlTextWriterAttribute.Type, "file");
                writer.AddAttribute(HtmlTextWriterAttribute.Name, UniqueID + "file" + i);
                writer.AddAttribute(HtmlTextWriterAttribute.Id, ClientID + "file" + i);
                writer.RenderBeginTag(HtmlTextWriterTag.Input);
                writer.RenderEndTag();
            }
        }
    }

    /// <summary>
    /// This sends its files with the ordinary form post exactly as RadUpload does. Telerik's
    /// RadAsyncUpload uploads each file ahead of the postback to a temporary location.
    /// </summary>
    public class RadAsyncUpload : RadUpload { }

    // ---------------- editor ----------------

    /// <summary>Stand-in for Telerik's RadEditor: a &lt;textarea&gt; holding the HTML content.</summary>
    [ValidationProperty("Content")]
    public class RadEditor : WebControl, IPostBackDataHandler
    {
        public RadEditor() : base(HtmlTextWriterTag.Textarea) { }
        [PersistenceMode(PersistenceMode.InnerDefaultProperty)]
        public string Content { get { return (string)ViewState["Content"] ?? string.Empty; } set { ViewState["Content"] = value; } }
        public string Text { get { return HttpUtility.HtmlDecode(System.Text.RegularExpressions.Regex.Replace(Content, "<[^>]*>", string.Empty)); } }
        public string Html { get { return Content; } set { Content = value; } }
        public string Skin { get; set; }
        public string EditModes { get; set; }
        public string ToolsFile { get; set; }
        public string ContentAreaCssFile { get; set; }
        public string NewLineMode { get; set; }
        public string NewLineBr { get; set; }
        public bool EnableResize { get; set; }

        public bool LoadPostData(string postDataKey, NameValueCollection postCollection)
        {
            var posted = postCollection[UniqueID];
            if (posted == null || !Enabled) return false;
            Content = posted;
            return false;
        }

        public void RaisePostDataChangedEvent() { }

        protected override void OnPreRender(EventArgs e)
        {
            base.OnPreRender(e);
            if (Page != null) Page.RegisterRequiresPostBack(this);
        }

        protected override void AddAttributesToRender(HtmlTextWriter writer)
        {
            base.AddAttributesToRender(writer);
            writer.AddAttribute(HtmlTextWriterAttribute.Name, UniqueID);
            writer.AddAttribute("data-rad", "input");
            writer.AddAttribute(HtmlTextWriterAttribute.Rows, "10");
        }

        protected override void RenderContents(HtmlTextWriter writer)
        {
            writer.WriteEncodedText(Content);
        }
    }

    // ---------------- image editor ----------------

    public class ImageEditorLoadingEventArgs : EventArgs
    {
        public bool Cancel { get; set; }
        public object Image { get; set; }
    }

    public delegate void ImageEditorLoadingEventHandler(object sender, ImageEditorLoadingEventArgs e);

    /// <summary>Stand-in for Telerik's RadImageEditor: shows the image (no editing).</summary>
    public class RadImageEditor : WebControl
    {
        public RadImageEditor() : base(HtmlTextWriterTag.Img) { }
        public string ImageUrl { get { return (string)ViewState["ImageUrl"]; } set { ViewState["ImageUrl"] = value; } }
        public string Skin { get; set; }
        public event ImageEditorLoadingEventHandler ImageLoading;

        protected override void OnPreRender(EventArgs e)
        {
            base.OnPreRender(e);
            if (ImageLoading != null) ImageLoading(this, new ImageEditorLoadingEventArgs());
        }

        protected override void AddAttributesToRender(HtmlTextWriter writer)
        {
            base.AddAttributesToRender(writer);
            writer.AddAttribute(HtmlTextWriterAttribute.Src, ResolveClientUrl(ImageUrl ?? string.Empty));
            writer.AddAttribute(HtmlTextWriterAttribute.Alt, string.Empty);
        }
    }
}
