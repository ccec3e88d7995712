-- Repository schema: the tables and columns the EA.Gen.Model entities map.
-- sqlite3 repo.qea < repository.sql
CREATE TABLE t_object (
  "Object_ID" INTEGER PRIMARY KEY AUTOINCREMENT,
  "Object_Type" TEXT,
  "Diagram_ID" INTEGER,
  "Name" TEXT,
  "Alias" TEXT,
  "Author" TEXT,
  "Version" TEXT,
  "Note" TEXT,
  "Package_ID" INTEGER,
  "Stereotype" TEXT,
  "NType" INTEGER,
  "Complexity" TEXT,
  "Effort" INTEGER,
  "Style" TEXT,
  "Backcolor" INTEGER,
  "BorderStyle" INTEGER,
  "BorderWidth" INTEGER,
  "Fontcolor" INTEGER,
  "Bordercolor" INTEGER,
  "CreatedDate" DATETIME,
  "ModifiedDate" DATETIME,
  "Status" TEXT,
  "Abstract" TEXT,
  "Tagged" INTEGER,
  "PDATA1" TEXT,
  "PDATA2" TEXT,
  "PDATA3" TEXT,
  "PDATA4" TEXT,
  "PDATA5" TEXT,
  "Concurrency" TEXT,
  "Visibility" TEXT,
  "Persistence" TEXT,
  "Cardinality" TEXT,
  "GenType" TEXT,
  "GenFile" TEXT,
  "Header1" TEXT,
  "Header2" TEXT,
  "Phase" TEXT,
  "Scope" TEXT,
  "GenOption" TEXT,
  "GenLinks" TEXT,
  "Classifier" INTEGER,
  "ea_guid" TEXT,
  "ParentID" INTEGER,
  "RunState" TEXT,
  "Classifier_guid" TEXT,
  "TPos" INTEGER,
  "IsRoot" BIT,
  "IsLeaf" BIT,
  "IsSpec" BIT,
  "IsActive" BIT,
  "StateFlags" TEXT,
  "PackageFlags" TEXT,
  "Multiplicity" TEXT,
  "StyleEx" TEXT,
  "ActionFlags" TEXT,
  "EventFlags" TEXT
);
CREATE TABLE t_package (
  "Package_ID" INTEGER PRIMARY KEY AUTOINCREMENT,
  "Name" TEXT,
  "Parent_ID" INTEGER,
  "CreatedDate" DATETIME,
  "ModifiedDate" DATETIME,
  "Notes" TEXT,
  "ea_guid" TEXT,
  "XMLPath" TEXT,
  "IsControlled" BIT,
  "LastLoadDate" DATETIME,
  "LastSaveDate" DATETIME,
  "Version" TEXT,
  "Protected" BIT,
  "PkgOwner" TEXT,
  "UMLVersion" TEXT,
  "UseDTD" BIT,
  "LogXML" BIT,
  "CodePath" TEXT,
  "Namespace" TEXT,
  "TPos" INTEGER,
  "PackageFlags" TEXT,
  "BatchSave" INTEGER,
  "BatchLoad" INTEGER
);
CREATE TABLE t_diagram (
  "Diagram_ID" INTEGER PRIMARY KEY AUTOINCREMENT,
  "Package_ID" INTEGER,
  "ParentID" INTEGER,
  "Diagram_Type" TEXT,
  "Name" TEXT,
  "Version" TEXT,
  "Author" TEXT,
  "ShowDetails" INTEGER,
  "Notes" TEXT,
  "Stereotype" TEXT,
  "AttPub" BIT,
  "AttPri" BIT,
  "AttPro" BIT,
  "Orientation" TEXT,
  "cx" INTEGER,
  "cy" INTEGER,
  "Scale" INTEGER,
  "CreatedDate" DATETIME,
  "ModifiedDate" DATETIME,
  "HTMLPath" TEXT,
  "ShowForeign" BIT,
  "ShowBorder" BIT,
  "ShowPackageContents" BIT,
  "PDATA" TEXT,
  "Locked" BIT,
  "ea_guid" TEXT,
  "TPos" INTEGER,
  "Swimlanes" TEXT,
  "StyleEx" TEXT
);
CREATE TABLE t_connector (
  "Connector_ID" INTEGER PRIMARY KEY AUTOINCREMENT,
  "Name" TEXT,
  "Direction" TEXT,
  "Notes" TEXT,
  "Connector_Type" TEXT,
  "SubType" TEXT,
  "SourceCard" TEXT,
  "SourceAccess" TEXT,
  "SourceElement" TEXT,
  "DestCard" TEXT,
  "DestAccess" TEXT,
  "DestElement" TEXT,
  "SourceRole" TEXT,
  "SourceRoleType" TEXT,
  "SourceRoleNote" TEXT,
  "SourceContainment" TEXT,
  "SourceIsAggregate" INTEGER,
  "SourceIsOrdered" INTEGER,
  "SourceQualifier" TEXT,
  "DestRole" TEXT,
  "DestRoleType" TEXT,
  "DestRoleNote" TEXT,
  "DestContainment" TEXT,
  "DestIsAggregate" INTEGER,
  "DestIsOrdered" INTEGER,
  "DestQualifier" TEXT,
  "Start_Object_ID" INTEGER,
  "End_Object_ID" INTEGER,
  "Top_Start_Label" TEXT,
  "Top_Mid_Label" TEXT,
  "Top_End_Label" TEXT,
  "Btm_Start_Label" TEXT,
  "Btm_Mid_Label" TEXT,
  "Btm_End_Label" TEXT,
  "Start_Edge" INTEGER,
  "End_Edge" INTEGER,
  "PtStartX" INTEGER,
  "PtStartY" INTEGER,
  "PtEndX" INTEGER,
  "PtEndY" INTEGER,
  "SeqNo" INTEGER,
  "HeadStyle" INTEGER,
  "LineStyle" INTEGER,
  "RouteStyle" INTEGER,
  "IsBold" INTEGER,
  "LineColor" INTEGER,
  "Stereotype" TEXT,
  "VirtualInheritance" TEXT,
  "LinkAccess" TEXT,
  "PDATA1" TEXT,
  "PDATA2" TEXT,
  "PDATA3" TEXT,
  "PDATA4" TEXT,
  "PDATA5" TEXT,
  "DiagramID" INTEGER,
  "ea_guid" TEXT,
  "SourceConstraint" TEXT,
  "DestConstraint" TEXT,
  "SourceIsNavigable" INTEGER,
  "DestIsNavigable" INTEGER,
  "IsRoot" INTEGER,
  "IsLeaf" INTEGER,
  "IsSpec" INTEGER,
  "SourceChangeable" TEXT,
  "DestChangeable" TEXT,
  "SourceTS" TEXT,
  "DestTS" TEXT,
  "StateFlags" TEXT,
  "ActionFlags" TEXT,
  "IsSignal" INTEGER,
  "IsStimulus" INTEGER,
  "DispatchAction" TEXT,
  "Target2" INTEGER,
  "StyleEx" TEXT,
  "SourceStereotype" TEXT,
  "DestStereotype" TEXT,
  "SourceStyle" TEXT,
  "DestStyle" TEXT,
  "EventFlags" TEXT
);
CREATE TABLE t_attribute (
  "ID" INTEGER PRIMARY KEY AUTOINCREMENT,
  "Object_ID" INTEGER NOT NULL DEFAULT 0,
  "Name" TEXT,
  "Scope" TEXT,
  "Stereotype" TEXT,
  "Containment" TEXT,
  "IsStatic" INTEGER,
  "IsCollection" INTEGER,
  "IsOrdered" INTEGER,
  "AllowDuplicates" INTEGER,
  "LowerBound" TEXT,
  "UpperBound" TEXT,
  "Container" TEXT,
  "Notes" TEXT,
  "Derived" TEXT,
  "Pos" INTEGER,
  "GenOption" TEXT,
  "Length" INTEGER,
  "Precision" INTEGER,
  "Scale" INTEGER,
  "Const" INTEGER,
  "Style" TEXT,
  "Classifier" TEXT,
  "Default" TEXT,
  "Type" TEXT,
  "ea_guid" TEXT,
  "StyleEx" TEXT
);
CREATE TABLE t_operation (
  "OperationID" INTEGER PRIMARY KEY AUTOINCREMENT,
  "Object_ID" INTEGER NOT NULL DEFAULT 0,
  "Name" TEXT,
  "Scope" TEXT,
  "Type" TEXT,
  "ReturnArray" TEXT,
  "Stereotype" TEXT,
  "IsStatic" TEXT,
  "Concurrency" TEXT,
  "Notes" TEXT,
  "Behaviour" TEXT,
  "Abstract" TEXT,
  "GenOption" TEXT,
  "Synchronized" TEXT,
  "Pos" INTEGER,
  "Const" INTEGER,
  "Style" TEXT,
  "Pure" INTEGER,
  "Throws" TEXT,
  "Classifier" TEXT,
  "Code" TEXT,
  "IsRoot" INTEGER,
  "IsLeaf" INTEGER,
  "IsQuery" INTEGER,
  "StateFlags" TEXT,
  "ea_guid" TEXT,
  "StyleEx" TEXT
);
CREATE TABLE t_operationparams (
  "OperationID" INTEGER NOT NULL,
  "Name" TEXT NOT NULL,
  "Type" TEXT,
  "Default" TEXT,
  "Notes" TEXT,
  "Pos" INTEGER,
  "Const" INTEGER,
  "Style" TEXT,
  "Kind" TEXT,
  "Classifier" TEXT,
  "ea_guid" TEXT,
  "StyleEx" TEXT,
  PRIMARY KEY ("OperationID", "Name")
);
CREATE TABLE t_operationtag (
  "PropertyID" INTEGER PRIMARY KEY AUTOINCREMENT,
  "ElementID" INTEGER,
  "Property" TEXT,
  "VALUE" TEXT,
  "NOTES" TEXT,
  "ea_guid" TEXT
);
CREATE TABLE t_operationposts (
  "OperationID" INTEGER NOT NULL,
  "PostCondition" TEXT NOT NULL,
  "Type" TEXT,
  "Notes" TEXT,
  PRIMARY KEY ("OperationID", "PostCondition")
);
CREATE TABLE t_operationpres (
  "OperationID" INTEGER NOT NULL,
  "PreCondition" TEXT NOT NULL,
  "Type" TEXT,
  "Notes" TEXT,
  PRIMARY KEY ("OperationID", "PreCondition")
);
CREATE TABLE t_attributetag (
  "PropertyID" INTEGER PRIMARY KEY AUTOINCREMENT,
  "ElementID" INTEGER,
  "Property" TEXT,
  "VALUE" TEXT,
  "NOTES" TEXT,
  "ea_guid" TEXT
);
CREATE TABLE t_attributeconstraints (
  "ID" INTEGER NOT NULL,
  "Constraint" TEXT NOT NULL,
  "Object_ID" INTEGER,
  "AttName" TEXT,
  "Type" TEXT,
  "Notes" TEXT,
  PRIMARY KEY ("ID", "Constraint")
);
CREATE TABLE t_objectproperties (
  "PropertyID" INTEGER PRIMARY KEY AUTOINCREMENT,
  "Object_ID" INTEGER,
  "Property" TEXT,
  "Value" TEXT,
  "Notes" TEXT,
  "ea_guid" TEXT
);
CREATE TABLE t_objectconstraint (
  "Object_ID" INTEGER NOT NULL,
  "Constraint" TEXT NOT NULL,
  "ConstraintType" TEXT NOT NULL,
  "Weight" DOUBLE,
  "Notes" TEXT,
  "Status" TEXT,
  PRIMARY KEY ("Object_ID", "Constraint", "ConstraintType")
);
CREATE TABLE t_objectrequires (
  "ReqID" INTEGER PRIMARY KEY AUTOINCREMENT,
  "Object_ID" INTEGER,
  "Requirement" TEXT,
  "ReqType" TEXT,
  "Status" TEXT,
  "Notes" TEXT,
  "Stability" TEXT,
  "Difficulty" TEXT,
  "Priority" TEXT,
  "LastUpdate" DATETIME
);
CREATE TABLE t_objectfiles (
  "Object_ID" INTEGER NOT NULL,
  "FileName" TEXT NOT NULL,
  "Type" TEXT,
  "Note" TEXT,
  "FileSize" TEXT,
  "FileDate" TEXT,
  PRIMARY KEY ("Object_ID", "FileName")
);
CREATE TABLE t_objectscenarios (
  "Object_ID" INTEGER NOT NULL,
  "Scenario" TEXT NOT NULL,
  "ScenarioType" TEXT,
  "EValue" DOUBLE,
  "Notes" TEXT,
  "ea_guid" TEXT,
  "XMLContent" TEXT,
  PRIMARY KEY ("Object_ID", "Scenario")
);
CREATE TABLE t_objectresource (
  "Object_ID" INTEGER NOT NULL,
  "Resource" TEXT NOT NULL,
  "Role" TEXT NOT NULL,
  "Time" DOUBLE,
  "Notes" TEXT,
  "PercentComplete" INTEGER,
  "DateStart" DATETIME,
  "DateEnd" DATETIME,
  "History" TEXT,
  "ExpectedHours" INTEGER,
  "ActualHours" INTEGER,
  PRIMARY KEY ("Object_ID", "Resource", "Role")
);
CREATE TABLE t_objecttests (
  "Object_ID" INTEGER NOT NULL,
  "Test" TEXT NOT NULL,
  "TestClass" INTEGER NOT NULL,
  "TestType" TEXT,
  "Notes" TEXT,
  "InputData" TEXT,
  "AcceptanceCriteria" TEXT,
  "Status" TEXT,
  "DateRun" DATETIME,
  "Results" TEXT,
  "RunBy" TEXT,
  "CheckBy" TEXT,
  PRIMARY KEY ("Object_ID", "Test", "TestClass")
);
CREATE TABLE t_objecttrx (
  "Object_ID" INTEGER NOT NULL,
  "TRX" TEXT NOT NULL,
  "TRXType" TEXT NOT NULL,
  "Weight" DOUBLE,
  "Notes" TEXT,
  PRIMARY KEY ("Object_ID", "TRX", "TRXType")
);
CREATE TABLE t_objectrisks (
  "Object_ID" INTEGER NOT NULL,
  "Risk" TEXT NOT NULL,
  "RiskType" TEXT,
  "EValue" DOUBLE,
  "Notes" TEXT,
  PRIMARY KEY ("Object_ID", "Risk")
);
CREATE TABLE t_objecteffort (
  "Object_ID" INTEGER NOT NULL,
  "Effort" TEXT NOT NULL,
  "EffortType" TEXT,
  "EValue" DOUBLE,
  "Notes" TEXT,
  PRIMARY KEY ("Object_ID", "Effort")
);
CREATE TABLE t_objectmetrics (
  "Object_ID" INTEGER NOT NULL,
  "Metric" TEXT NOT NULL,
  "MetricType" TEXT,
  "EValue" DOUBLE,
  "Notes" TEXT,
  PRIMARY KEY ("Object_ID", "Metric")
);
CREATE TABLE t_objectproblems (
  "Object_ID" INTEGER NOT NULL,
  "Problem" TEXT NOT NULL,
  "ProblemType" TEXT,
  "DateReported" DATETIME,
  "Status" TEXT,
  "ProblemNotes" TEXT,
  "ReportedBy" TEXT,
  "ResolvedBy" TEXT,
  "DateResolved" DATETIME,
  "Version" TEXT,
  "ResolverNotes" TEXT,
  "Priority" TEXT,
  "Severity" TEXT,
  PRIMARY KEY ("Object_ID", "Problem")
);
CREATE TABLE t_connectorconstraint (
  "ConnectorID" INTEGER NOT NULL,
  "Constraint" TEXT NOT NULL,
  "ConstraintType" TEXT,
  "Notes" TEXT,
  PRIMARY KEY ("ConnectorID", "Constraint")
);
CREATE TABLE t_connectortag (
  "PropertyID" INTEGER PRIMARY KEY AUTOINCREMENT,
  "ElementID" INTEGER,
  "Property" TEXT,
  "VALUE" TEXT,
  "NOTES" TEXT,
  "ea_guid" TEXT
);
CREATE TABLE t_roleconstraint (
  "ConnectorID" INTEGER NOT NULL,
  "Constraint" TEXT NOT NULL,
  "ConnectorEnd" TEXT NOT NULL,
  "ConstraintType" TEXT NOT NULL,
  "Notes" TEXT,
  PRIMARY KEY ("ConnectorID", "Constraint", "ConnectorEnd", "ConstraintType")
);
CREATE TABLE t_diagramobjects (
  "Instance_ID" INTEGER PRIMARY KEY AUTOINCREMENT,
  "Diagram_ID" INTEGER,
  "Object_ID" INTEGER,
  "RectTop" INTEGER,
  "RectLeft" INTEGER,
  "RectRight" INTEGER,
  "RectBottom" INTEGER,
  "Sequence" INTEGER,
  "ObjectStyle" TEXT
);
CREATE TABLE t_diagramlinks (
  "Instance_ID" INTEGER PRIMARY KEY AUTOINCREMENT,
  "DiagramID" INTEGER,
  "ConnectorID" INTEGER,
  "Geometry" TEXT,
  "Style" TEXT,
  "Hidden" BIT,
  "Path" TEXT
);
CREATE TABLE t_diagramtypes (
  "Diagram_Type" TEXT PRIMARY KEY,
  "Name" TEXT,
  "Package_ID" INTEGER
);
CREATE TABLE usys_system (
  "Property" TEXT PRIMARY KEY,
  "Value" TEXT
);
CREATE TABLE t_seclocks (
  "EntityID" TEXT PRIMARY KEY,
  "UserID" TEXT,
  "GroupID" TEXT,
  "EntityType" TEXT,
  "Timestamp" DATETIME,
  "LockType" TEXT
);
CREATE TABLE t_secuser (
  "UserID" TEXT PRIMARY KEY,
  "UserLogin" TEXT,
  "FirstName" TEXT,
  "Surname" TEXT,
  "Department" TEXT,
  "Password" TEXT
);
CREATE TABLE t_secgroup (
  "GroupID" TEXT PRIMARY KEY,
  "GroupName" TEXT,
  "Description" TEXT
);
CREATE TABLE t_secusergroup (
  "UserID" TEXT NOT NULL,
  "GroupID" TEXT NOT NULL,
  PRIMARY KEY ("UserID", "GroupID")
);
CREATE TABLE t_secpermission (
  "PermissionID" INTEGER PRIMARY KEY,
  "PermissionName" TEXT
);
CREATE TABLE t_document (
  "DocID" TEXT PRIMARY KEY,
  "DocName" TEXT,
  "Notes" TEXT,
  "Style" TEXT,
  "ElementID" TEXT,
  "ElementType" TEXT,
  "StrContent" TEXT,
  "BinContent" BLOB,
  "DocType" TEXT,
  "Author" TEXT,
  "Version" TEXT,
  "IsActive" INTEGER,
  "Sequence" INTEGER,
  "DocDate" DATETIME
);
CREATE TABLE t_xref (
  "XrefID" TEXT PRIMARY KEY,
  "Name" TEXT,
  "Type" TEXT,
  "Visibility" TEXT,
  "Namespace" TEXT,
  "Requirement" TEXT,
  "Constraint" TEXT,
  "Behavior" TEXT,
  "Partition" TEXT,
  "Description" TEXT,
  "Client" TEXT,
  "Supplier" TEXT,
  "Link" TEXT
);
CREATE TABLE t_authors (
  "AuthorName" TEXT PRIMARY KEY,
  "Roles" TEXT,
  "Notes" TEXT
);
CREATE TABLE t_cardinality (
  "Cardinality" TEXT PRIMARY KEY
);
CREATE TABLE t_category (
  "CategoryID" INTEGER PRIMARY KEY,
  "Name" TEXT,
  "Type" TEXT,
  "Notes" TEXT
);
CREATE TABLE t_clients (
  "Name" TEXT PRIMARY KEY,
  "Organisation" TEXT,
  "Phone1" TEXT,
  "Phone2" TEXT,
  "Mobile" TEXT,
  "Fax" TEXT,
  "Email" TEXT,
  "Roles" TEXT,
  "Notes" TEXT
);
CREATE TABLE t_complexitytypes (
  "Complexity" TEXT PRIMARY KEY,
  "NumericWeight" INTEGER
);
CREATE TABLE t_connectortypes (
  "Connector_Type" TEXT PRIMARY KEY,
  "Description" TEXT
);
CREATE TABLE t_constants (
  "ConstantName" TEXT PRIMARY KEY,
  "ConstantValue" TEXT
);
CREATE TABLE t_constrainttypes (
  "Constraint" TEXT PRIMARY KEY,
  "Description" TEXT,
  "Notes" TEXT
);
CREATE TABLE t_datatypes (
  "DatatypeID" INTEGER PRIMARY KEY,
  "Type" TEXT,
  "ProductName" TEXT,
  "DataType" TEXT,
  "Size" INTEGER,
  "MaxLen" INTEGER,
  "MaxPrec" INTEGER,
  "MaxScale" INTEGER,
  "DefaultLen" INTEGER,
  "DefaultPrec" INTEGER,
  "DefaultScale" INTEGER,
  "User" INTEGER,
  "PDATA1" TEXT,
  "PDATA2" TEXT,
  "PDATA3" TEXT,
  "PDATA4" TEXT,
  "HasLength" TEXT,
  "GenericType" TEXT
);
CREATE TABLE t_ecf (
  "ECFID" TEXT PRIMARY KEY,
  "Description" TEXT,
  "Weight" DOUBLE,
  "Value" DOUBLE,
  "Notes" TEXT
);
CREATE TABLE t_efforttypes (
  "EffortType" TEXT PRIMARY KEY,
  "Description" TEXT,
  "NumericWeight" DOUBLE,
  "Notes" TEXT
);
CREATE TABLE t_files (
  "FileID" TEXT PRIMARY KEY,
  "AppliesTo" TEXT,
  "Category" TEXT,
  "Name" TEXT,
  "FileName" TEXT,
  "Notes" TEXT,
  "FileDate" TEXT,
  "FileSize" INTEGER
);
CREATE TABLE t_glossary (
  "GlossaryID" INTEGER PRIMARY KEY,
  "Term" TEXT,
  "Type" TEXT,
  "Meaning" TEXT
);
CREATE TABLE t_image (
  "ImageID" INTEGER PRIMARY KEY,
  "Name" TEXT,
  "Type" TEXT
);
CREATE TABLE t_issues (
  "IssueID" INTEGER PRIMARY KEY,
  "Issue" TEXT,
  "IssueDate" DATETIME,
  "Owner" TEXT,
  "Status" TEXT,
  "Notes" TEXT,
  "Resolver" TEXT,
  "DateResolved" DATETIME,
  "Resolution" TEXT,
  "Category" TEXT,
  "Priority" TEXT,
  "Severity" TEXT,
  "IssueType" TEXT
);
CREATE TABLE t_lists (
  "ListID" INTEGER PRIMARY KEY,
  "Category" TEXT,
  "Name" TEXT,
  "NVal" INTEGER,
  "Notes" TEXT
);
CREATE TABLE t_mainttypes (
  "MaintType" TEXT PRIMARY KEY,
  "Description" TEXT,
  "NumericWeight" DOUBLE,
  "Notes" TEXT
);
CREATE TABLE t_method (
  "Object_ID" INTEGER NOT NULL,
  "Name" TEXT NOT NULL,
  "Scope" TEXT,
  "Type" TEXT,
  PRIMARY KEY ("Object_ID", "Name")
);
CREATE TABLE t_metrictypes (
  "Metric" TEXT PRIMARY KEY,
  "Description" TEXT,
  "NumericWeight" DOUBLE,
  "Notes" TEXT
);
CREATE TABLE t_objecttypes (
  "Object_Type" TEXT PRIMARY KEY,
  "Description" TEXT,
  "DesignObject" BIT,
  "ImageID" INTEGER
);
CREATE TABLE t_palette (
  "PaletteID" INTEGER PRIMARY KEY,
  "Name" TEXT,
  "Type" TEXT
);
CREATE TABLE t_phase (
  "PhaseID" TEXT PRIMARY KEY,
  "PhaseName" TEXT,
  "PhaseNotes" TEXT,
  "PhaseStyle" TEXT,
  "StartDate" DATETIME,
  "EndDate" DATETIME,
  "PhaseContent" TEXT
);
CREATE TABLE t_secpolicies (
  "Property" TEXT PRIMARY KEY,
  "Value" TEXT
);
CREATE TABLE t_primitives (
  "Datatype" TEXT PRIMARY KEY,
  "Description" TEXT
);
CREATE TABLE t_problemtypes (
  "ProblemType" TEXT PRIMARY KEY,
  "Description" TEXT,
  "NumericWeight" DOUBLE,
  "Notes" TEXT
);
CREATE TABLE t_projectroles (
  "Role" TEXT PRIMARY KEY,
  "Description" TEXT,
  "Notes" TEXT
);
CREATE TABLE t_propertytypes (
  "Property" TEXT PRIMARY KEY,
  "Description" TEXT,
  "Notes" TEXT
);
CREATE TABLE t_rtfreport (
  "TemplateID" TEXT PRIMARY KEY,
  "RootPackage" INTEGER,
  "Filename" TEXT,
  "Details" INTEGER,
  "ProcessChildren" INTEGER,
  "ShowDiagrams" INTEGER,
  "Heading" TEXT,
  "Requirements" INTEGER,
  "Associations" INTEGER,
  "Scenarios" INTEGER,
  "ChildDiagrams" INTEGER,
  "Attributes" INTEGER,
  "Methods" INTEGER,
  "ImageType" TEXT,
  "Paging" INTEGER,
  "Intro" TEXT,
  "Resources" INTEGER,
  "Constraints" INTEGER,
  "Tagged" INTEGER,
  "ShowTag" INTEGER,
  "ShowAlias" INTEGER,
  "PDATA1" TEXT,
  "PDATA2" TEXT,
  "PDATA3" TEXT,
  "PDATA4" TEXT
);
CREATE TABLE t_requiretypes (
  "Requirement" TEXT PRIMARY KEY,
  "Description" TEXT,
  "NumericWeight" DOUBLE,
  "Notes" TEXT
);
CREATE TABLE t_resources (
  "Name" TEXT PRIMARY KEY,
  "Organisation" TEXT,
  "Phone1" TEXT,
  "Phone2" TEXT,
  "Mobile" TEXT,
  "Fax" TEXT,
  "Email" TEXT,
  "Roles" TEXT,
  "Notes" TEXT
);
CREATE TABLE t_risktypes (
  "Risk" TEXT PRIMARY KEY,
  "Description" TEXT,
  "NumericWeight" DOUBLE,
  "Notes" TEXT
);
CREATE TABLE t_rules (
  "RuleID" TEXT PRIMARY KEY,
  "RuleName" TEXT,
  "RuleType" INTEGER,
  "RuleActive" INTEGER,
  "ErrorMsg" TEXT,
  "Flags" TEXT,
  "RuleOCL" TEXT,
  "RuleXML" TEXT,
  "Notes" TEXT
);
CREATE TABLE t_scenariotypes (
  "ScenarioType" TEXT PRIMARY KEY,
  "Description" TEXT,
  "NumericWeight" DOUBLE,
  "Notes" TEXT
);
CREATE TABLE t_script (
  "ScriptID" INTEGER PRIMARY KEY,
  "ScriptCategory" TEXT,
  "ScriptName" TEXT,
  "ScriptAuthor" TEXT,
  "Notes" TEXT,
  "Script" TEXT
);
CREATE TABLE t_snapshot (
  "SnapshotID" TEXT PRIMARY KEY,
  "SeriesID" TEXT,
  "Position" INTEGER,
  "SnapshotName" TEXT,
  "Notes" TEXT,
  "Style" TEXT,
  "ElementID" TEXT,
  "ElementType" TEXT,
  "StrContent" TEXT
);
CREATE TABLE t_stereotypes (
  "Stereotype" TEXT NOT NULL,
  "AppliesTo" TEXT NOT NULL,
  "Description" TEXT,
  "MFEnabled" INTEGER,
  "MFPath" TEXT,
  "Style" TEXT,
  "ea_guid" TEXT,
  "VisualType" TEXT,
  PRIMARY KEY ("Stereotype", "AppliesTo")
);
CREATE TABLE t_taggedvalue (
  "PropertyID" TEXT PRIMARY KEY,
  "ElementID" TEXT,
  "BaseClass" TEXT,
  "TagValue" TEXT,
  "Notes" TEXT
);
CREATE TABLE t_tasks (
  "TaskID" INTEGER PRIMARY KEY,
  "Name" TEXT,
  "TaskType" TEXT,
  "NOTES" TEXT,
  "Priority" INTEGER,
  "Status" TEXT,
  "Owner" TEXT,
  "StartDate" DATETIME,
  "EndDate" DATETIME,
  "Phase" TEXT,
  "History" TEXT,
  "Percent" INTEGER,
  "TotalTime" INTEGER,
  "ActualTime" INTEGER,
  "AssignedTo" TEXT
);
CREATE TABLE t_tcf (
  "TCFID" TEXT PRIMARY KEY,
  "Description" TEXT,
  "Weight" DOUBLE,
  "Value" DOUBLE,
  "Notes" TEXT
);
CREATE TABLE t_template (
  "TemplateID" TEXT PRIMARY KEY,
  "TemplateType" TEXT,
  "TemplateName" TEXT,
  "Notes" TEXT,
  "Style" TEXT,
  "Template" TEXT
);
CREATE TABLE t_testclass (
  "TestClass" INTEGER PRIMARY KEY,
  "Description" TEXT
);
CREATE TABLE t_testplans (
  "PlanID" TEXT PRIMARY KEY,
  "Category" TEXT,
  "Name" TEXT,
  "Author" TEXT,
  "Notes" TEXT,
  "TestPlan" TEXT
);
CREATE TABLE t_testtypes (
  "TestType" TEXT PRIMARY KEY,
  "Description" TEXT,
  "NumericWeight" DOUBLE,
  "Notes" TEXT
);
CREATE TABLE t_trxtypes (
  "TRX_ID" INTEGER PRIMARY KEY,
  "Description" TEXT,
  "NumericWeight" DOUBLE,
  "Notes" TEXT,
  "TRX" TEXT,
  "Style" TEXT
);
CREATE TABLE t_umlpattern (
  "PatternID" INTEGER PRIMARY KEY,
  "PatternCategory" TEXT,
  "PatternName" TEXT,
  "Style" TEXT,
  "Notes" TEXT,
  "PatternXML" TEXT,
  "Version" TEXT
);
CREATE TABLE t_version (
  "ElementID" TEXT NOT NULL,
  "VersionID" TEXT NOT NULL,
  "ElementType" TEXT,
  "Flags" TEXT,
  "ExternalFile" TEXT,
  "Notes" TEXT,
  "Owner" TEXT,
  "VersionDate" DATETIME,
  "Branch" TEXT,
  "ElementXML" TEXT,
  PRIMARY KEY ("ElementID", "VersionID")
);
CREATE TABLE t_xrefsystem (
  "XrefID" TEXT PRIMARY KEY,
  "Name" TEXT,
  "Type" TEXT,
  "Visibility" TEXT,
  "Namespace" TEXT,
  "Requirement" TEXT,
  "Constraint" TEXT,
  "Behavior" TEXT,
  "Partition" TEXT,
  "Description" TEXT,
  "Client" TEXT,
  "Supplier" TEXT,
  "Link" TEXT,
  "ToolID" TEXT
);
CREATE TABLE t_xrefuser (
  "XrefID" TEXT PRIMARY KEY,
  "Name" TEXT,
  "Type" TEXT,
  "Visibility" TEXT,
  "Namespace" TEXT,
  "Requirement" TEXT,
  "Constraint" TEXT,
  "Behavior" TEXT,
  "Partition" TEXT,
  "Description" TEXT,
  "Client" TEXT,
  "Supplier" TEXT,
  "Link" TEXT,
  "ToolID" TEXT
);
CREATE TABLE t_secgrouppermission (
  "PermissionID" INTEGER NOT NULL,
  "GroupID" TEXT NOT NULL,
  PRIMARY KEY ("PermissionID", "GroupID")
);
CREATE TABLE t_secuserpermission (
  "PermissionID" INTEGER NOT NULL,
  "UserID" TEXT NOT NULL,
  PRIMARY KEY ("PermissionID", "UserID")
);
