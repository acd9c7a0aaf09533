/*
 * Collects conditions for selecting database objects. An ObjectFilter holds a list of
 * FilterElement entries together with an overall FilterMode, a use-filter flag and a flag for
 * excluding system schemas. AddFilter builds each entry from a filter type, a criteria string and
 * its values. Each FilterElement also reports a mode of its own, which reads OR because no member
 * assigns it.
 */
namespace IBM.Data.Tools.Config
{
	using IBM.Data.Tools.db2vutlx;
	using System.Collections;

	/// <summary>
	/// The properties used to represent a Scenario
	/// </summary>
	public class ObjectFilter
	{
		#region class members
			private FilterMode m_SchemaFilterMode;
			private bool m_ExcludeSystemSchemas;
			private bool m_UseFilter;
			/// <summary>
			/// Created in the constructor, but the FilterElements setter can replace it, including
			/// with null. AddFilter needs it to be non-null.
			/// </summary>
			private ArrayList m_FilterElements;
		#endregion
		#region public properties
			public bool ExcludeSystemSchemas
			{
				get
				{
					return m_ExcludeSystemSchemas;
				}
				set
				{
					m_ExcludeSystemSchemas = value;
				}
			}

			public bool UseFilter
			{
				get
				{
					return m_UseFilter;
				}
				set
				{
					m_UseFilter = value;
				}
			}

			public ArrayList FilterElements
			{
				get
				{
					return m_FilterElements;
				}
				set
				{
					m_FilterElements = value;
				}
			}

			public FilterMode Mode
			{
				get
				{
					return m_SchemaFilterMode;
				}
				set
				{
					m_SchemaFilterMode = value;
				}
			}
		#endregion

		public ObjectFilter()
		{
			m_FilterElements = new ArrayList();
		}

		public void AddFilter(FilterType p_FilterType, string p_Criteria, ArrayList p_Values)
		{
			// The ArrayList is stored by reference, not copied, so later changes the caller makes
			// to it show up in the element.
			FilterElement felem = new FilterElement(p_FilterType, p_Criteria, p_Values);
			m_FilterElements.Add(felem);
		}

		public void SetObjectType(ObjectType p_Criteria)
		{
		}
	}

	#region FilterElement
		public class FilterElement
		{
			#region class members
				private FilterType m_FilterType;
				private string m_Criteria;
				/// <summary>
				/// No member writes this field after initialization, so every element's Mode
				/// returns OR.
				/// </summary>
				private FilterMode m_ElementFilterMode = FilterMode.OR;
				private ArrayList m_Values = new ArrayList();
			#endregion

			#region public properties
				public FilterType FilterType
				{
					get
					{
						return m_FilterType;
					}
					set
					{
						m_FilterType = value;
					}
				}

				public string Criteria
				{
					get
					{
						return m_Criteria;
					}
					set
					{
						m_Criteria = value;
					}
				}

				public ArrayList Values
				{
					get
					{
						return m_Values;
					}
					set
					{
						m_Values = value;
					}
				}

				public FilterMode Mode
				{
					get
					{
						return m_ElementFilterMode;
					}
				}
			#endregion

			#region constructor
				public FilterElement(FilterType p_FilterType, string p_Criteria, ArrayList p_Values)
				{
					this.m_FilterType = p_FilterType;
					this.m_Criteria = p_Criteria;
					// Replaces the list from the field initializer with the caller's reference,
					// which may be null.
					this.m_Values = p_Values;
				}

				public FilterElement(FilterType p_FilterType, string p_Criteria, string p_Values)
				{
					this.m_FilterType = p_FilterType;
					this.m_Criteria = p_Criteria;
					// Puts the single string into the list created by the field initializer,
					// giving a one-item Values list.
					this.m_Values.Add(p_Values);
				}
			#endregion
		}
		#endregion
}
