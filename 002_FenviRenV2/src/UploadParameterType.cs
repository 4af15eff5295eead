using System.Collections.Generic;
using System.IO;
using System.Text;

/// <summary>
/// Settings for a multipart upload. The constructor presets the field name "file", UTF-8 and an
/// empty map of extra fields. Url, FileNameValue and UploadStream start as null.
/// </summary>
public class UploadParameterType
{
    public UploadParameterType()
    {
        FileNameKey = "file";
        Encoding = Encoding.UTF8;
        PostParameters = new Dictionary<string, string>();
    }

    /// <summary>
    /// 上传文件URL
    /// </summary>
    public string Url { get; set; }
    /// <summary>
    /// 对应HTML中input的name
    /// </summary>
    public string FileNameKey { get; set; }
    /// <summary>
    /// 上传显示的文件名
    /// </summary>
    public string FileNameValue { get; set; }
    /// <summary>
    /// 编码格式
    /// </summary>
    public Encoding Encoding { get; set; }

    /// <summary>
    /// 上传文件客户端路径
    /// </summary>
    public Stream UploadStream { get; set; }

    /// <summary>
    /// 附加POST字段
    /// </summary>
    public IDictionary<string, string> PostParameters { get; set; }
}
