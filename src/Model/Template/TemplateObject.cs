/*
 * Holds the description of one analysis template: ids of the linked element-area, guide and result
 * templates, name, type, creator, creation date, remark, analysis type, net flag and publish state
 * as strings, plus a boolean default flag. Each property only reads or writes its backing field,
 * with no checks or conversions.
 */
namespace RNOP.UIDS.CDMA.Model.Template
{
	public class TemplateObject
	{
		private string analysisType;

		/// <summary>
		/// The date is held as text; no format is enforced.
		/// </summary>
		private string createDate;

		private string createUser;

		private string guideTemplateID;

		private bool isDefault;

		/// <summary>
		/// Kept as a string, unlike isDefault, so whatever text the caller stores is kept as is.
		/// </summary>
		private string isPublish;

		private string neAreaTemplateID;

		private string netFlag;

		private string remark;

		private string resultTemplateID;

		private string templateID;

		private string templateName;

		private string templateType;

		public string TemplateID
		{
			get
			{
				return templateID;
			}
			set
			{
				templateID = value;
			}
		}

		public string TemplateName
		{
			get
			{
				return templateName;
			}
			set
			{
				templateName = value;
			}
		}

		public string TemplateType
		{
			get
			{
				return templateType;
			}
			set
			{
				templateType = value;
			}
		}

		public string IsPublish
		{
			get
			{
				return isPublish;
			}
			set
			{
				isPublish = value;
			}
		}

		public string CreateUser
		{
			get
			{
				return createUser;
			}
			set
			{
				createUser = value;
			}
		}

		public string CreateDate
		{
			get
			{
				return createDate;
			}
			set
			{
				createDate = value;
			}
		}

		public string NeAreaTemplateID
		{
			get
			{
				return neAreaTemplateID;
			}
			set
			{
				neAreaTemplateID = value;
			}
		}

		public string GuideTemplateID
		{
			get
			{
				return guideTemplateID;
			}
			set
			{
				guideTemplateID = value;
			}
		}

		public string ResultTemplateID
		{
			get
			{
				return resultTemplateID;
			}
			set
			{
				resultTemplateID = value;
			}
		}

		public string Remark
		{
			get
			{
				return remark;
			}
			set
			{
				remark = value;
			}
		}

		public string AnalysisType
		{
			get
			{
				return analysisType;
			}
			set
			{
				analysisType = value;
			}
		}

		public bool IsDefault
		{
			get
			{
				return isDefault;
			}
			set
			{
				isDefault = value;
			}
		}

		public string NetFlag
		{
			get
			{
				return netFlag;
			}
			set
			{
				netFlag = value;
			}
		}

		/// <summary>
		/// Whenever the object is turned into text, such as in a list control, the template name
		/// appears, and the result is null if no name has been set.
		/// </summary>
		public override string ToString()
		{
			return this.TemplateName;
		}
	}
}
