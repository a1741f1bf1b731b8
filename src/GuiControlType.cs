/// <summary>
/// None is 0; the control kinds are 1 to 4.
/// </summary>
public enum GuiControlType
{
    None = 0,
    Label = 1,  // label = 文本框
    CheckBox = 2,   // checkBox = 选择框
    InputField = 3, // input_field = 输入框
    PopupList = 4   // popup_list = 弹简列表
}
