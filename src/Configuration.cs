/*
 * Declares the named constants for the configuration code: enums for cache element names, cache
 * locations, code-generation elements, database object and platform kinds, filter settings, host
 * build options, user settings and UI element names, plus a set of integer spacing levels. There
 * is no logic or state here. Each enum member's numeric value comes from its position, starting at
 * zero, except in DbPlatformVersion, which sets every value explicitly.
 */
using System;

namespace IBM.Data.Tools.Config
{
    /// <summary>
    /// Values are implicit, so NewDataSet is 0 and is what an unassigned CacheElem holds. Inserting
    /// or reordering members shifts the number of every later member, which matters wherever these
    /// values are stored or compared as integers rather than by name.
    /// </summary>
    public enum CacheElem
    {
            NewDataSet,
            TABLE,
            TABLES,
            VIEW,
            VIEWS,
            SP,
            SPS,
            UDF,
            UDFS,
            COLUMN,
            COLUMNS,
            DATACONNECTION,
            DATACONNECTIONS,
            version,
            product,
            description,
            node,
            name,
            DBALIAS,
            SERVERS,
            SERVER,
            DATABASES,
            TIMEOUT,
            refreshTimeStamp,
            DBTYPE,
            DB2,
            Db2Edition,
            HOSTNAME,
            /// <summary>
            /// NAME and name, like HOSTNAME and hostname, differ only by case. They are distinct
            /// members because C# identifiers are case-sensitive, but any case-insensitive lookup
            /// by name cannot tell each pair apart.
            /// </summary>
            NAME,
            hostname,
            DBCONNNAME,
            DBUSER,
            DBPASSWORD,
            DBDEFAULTOWNER,
            DBPACKAGEOWNER,
            DBBUILDOWNER,
            DBPLATFORMNAME,
            DBPLATFORMVERSION,
            DBCONNSTRING,
            DBCONNISONLINE,
            DBDEFSCHEMA,
            FILTER,
            MODE,
            FILTERELEMENT,
            FILTERTYPE,
            CRITERIA,
            VALUE,
            LANGUAGE,
            ExcludeSystemSchemas,
            UseFilter,
            TABSCHEMA,
            TABNAME,
            KEYSEQ,
            NULLS,
            IDENTITY,
            TYPE,
            TableMarker,
            NullMarker,
            PROCSCHEMA,
            PROCNAME,
            FUNCSCHEMA,
            FUNCNAME,
            PARMNAME,
            SPECIFICNAME,
            PARM_MODE,
            IN,
            OUT,
            INOUT,
            RETURN,
            RESULT_SETS,
            PACKAGENAME,
            COMMENT,
            REMARKS,
            FENCED,
            SchemaMarker,
            PARM_STYLE,
            PARM_COUNT,
            ROWTYPE,
            RoutineMarker,
            ColumnMarker,
            ParameterMarker,
            COLNAME,
            TYPENAME,
            UDSCHEMA,
            LENGTH,
            SCALE,
            SOURCE,
            db2sp,
            db2udf,
            DDL,
            CONFIG,
            BUILDFORDEBUG,
            SaveUserInfo,
            CacheFileSizeMsgShowAgain,
    }

    /// <summary>
    /// APPDATA is 0, so it is the value of a default CacheLocation.
    /// </summary>
    public enum CacheLocation
    {
            APPDATA,
            USERPROFILE,
            SystemDrive,
            USERNAME,
    }

    public enum CodeGenElem
    {
            DB2_OBJECTS,
            DB2_OBJECT,
            OBJECT_CLASS,
            DRAGGED_COLUMNS,
            DRAGGED_COLUMN,
    }

    public enum DB2Utils
    {
            db2look,
    }

    /// <summary>
    /// NONE is 0, so a default DbObjectType means no object kind. TABLE, VIEW, SP, UDF and COLUMN
    /// follow as 1 to 5.
    /// </summary>
    public enum DbObjectType
    {
            NONE,
            TABLE,
            VIEW,
            SP,
            UDF,
            COLUMN,
    }

    public enum DbPlatformName
    {
            NONE,
            UW,
            OS390,
            AS400,
            AIX,
            LINUX,
            SOLARIS,
            LUW,
            IDS,
    }

    /// <summary>
    /// Each value equals its version number, so casting an integer major version maps straight onto
    /// a member: (DbPlatformVersion)8 is DB_VERSION_8. An integer such as 4 or 10 still casts but
    /// matches no named member, and Enum.IsDefined reports false for it.
    /// </summary>
    public enum DbPlatformVersion
    {
            NONE = 0,
            DB_VERSION_5 = 5,
            DB_VERSION_6 = 6,
            DB_VERSION_7 = 7,
            DB_VERSION_8 = 8,
            DB_VERSION_9 = 9,
    }

    /// <summary>
    /// NONE is 0 here and in FilterType, so a filter whose mode or type was never set reads as
    /// NONE.
    /// </summary>
    public enum FilterMode
    {
            NONE,
            AND,
            OR,
    }

    public enum FilterType
    {
            NONE,
            NAME,
            SCHEMA,
            LANGUAGE,
    }

    public enum InstanceTypes
    {
            SERVERS,
            DATABASES,
    }

    /// <summary>
    /// Names shared with DbObjectType do not always share numbers. TABLE and VIEW are 1 and 2 in
    /// both, but SP is 5 here and 3 there. Converting between the two enums by integer cast
    /// therefore gives the wrong kind, while converting by name keeps the match.
    /// </summary>
    public enum ObjectType
    {
            NONE,
            TABLE,
            VIEW,
            TRIGGER,
            INDEX,
            SP,
            UDF,
            SCHEMA,
            TABLEUDF,
            SCALARUDF,
            TABLESPACE,
            CONNECTION,
            DATA_ADAPTER,
            WEB_SERVICE,
            CONSTRAINT,
            FOREIGNKEY,
            PRIMARYKEY,
            UNIQUEKEY,
            PRIVILEGETABLE,
            PRIVILEGEROUTINE,
            PRIVILEGEUSER,
            PRIVILEGEGROUP,
            PRIVILEGEVIEW,
            XmlSchema,
            XmlSchemaComponent,
            NA,
    }

    public enum Options390
    {
            OS390OPTIONS,
            RUNTIMEOPTIONS,
            WLM_ENVIRONMENT,
            STAY_RESIDENT,
            EXTERNAL_SECURITY,
            BUILD_OWNER,
            PRECOMPILE_OPTIONS,
            COMPILE_OPTIONS,
            PRELINK_OPTIONS,
            LINK_OPTIONS,
            BIND_OPTIONS,
            COLLECTION_ID,
            SELECTED_BUILT_UTILITY,
    }

    /// <summary>
    /// SP is 1 here against 3 in DbObjectType and 5 in ObjectType, so the same name cannot be
    /// carried across these enums by number.
    /// </summary>
    public enum RoutineType
    {
            NONE,
            SP,
            UDF,
    }

    /// <summary>
    /// STATEMENTSEP and StatementSeparator are separate members with values 0 and 1, so they are
    /// not interchangeable when compared.
    /// </summary>
    public enum UserSettings
    {
            STATEMENTSEP,
            StatementSeparator,
            Installation,
            userOptions,
            Section,
            node,
            Setting,
            description,
            DBAccess,
            Editor,
            val,
            name,
            type,
            FontName,
            FontSize,
            Environment,
            MaxRows,
            CodeGen,
            UsePrimaryKeys,
            Settings390,
            BuildUtility,
            WLMEnv,
            PrefetchCache,
            Timeout,
            ConnectTimeout,
            MaxRowsToRetrieve,
            SaveUserInfo,
            CommitAfterRoutineRun,
            TableTypeFilter
    }

    public enum UserUIElem
    {
            UserUI,
            DataConnections,
            action,
            assemblyName,
            name,
            menu,
            ID,
            Folder,
            weight,
            type,
            shortcut,
            seperator,
            propertiesObject,
            current,
            enableMenu,
            validate,
            initMethod,
            displayName,
            treeNodeObject,
            maxPreloadLevel,
            loadMethod,
            dragDropHandler,
            labelEditHandler,
            nodeClickHandler
    }

    /// <summary>
    /// Holds no instance fields and no default access modifier, so it is internal and serves only
    /// as a named group of integer constants.
    /// </summary>
    struct SpacingLevels
    {
        /// <summary>
        /// Each constant equals its level number, from Level1 as 1 up to Level10 as 10. Because
        /// these are const, their values are built into the code that uses them at compile time, so
        /// changing one needs that code rebuilt.
        /// </summary>
        public const int Level10 = 10,
                         Level9 = 9,
                         Level8 = 8,
                         Level7 = 7,
                         Level6 = 6,
                         Level5 = 5,
                         Level4 = 4,
                         Level3 = 3,
                         Level2 = 2,
                         Level1 = 1;
    }

}
