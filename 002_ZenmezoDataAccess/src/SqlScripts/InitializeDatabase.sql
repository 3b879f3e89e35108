-- Creates the tables the entities map (their linq2db mappings), at schema version 1.
-- InitialDatabaseMigration runs this script once on a new database.

CREATE TABLE [Absence]
(
	[Id]        Guid          NOT NULL,
	[Modified]  DateTime2         NULL,
	[Date]      DateTime2     NOT NULL,
	[IsExcused] Bit           NOT NULL,
	[Unit]      INTEGER       NOT NULL,
	[PupilId]   Guid          NOT NULL,
	[Duration]  INTEGER       NOT NULL,
	[Reason]    NVarChar(255)     NULL,
	[Comment]   NVarChar(255)     NULL,

	CONSTRAINT [PK_Absence] PRIMARY KEY ([Id])
);

CREATE TABLE [AbsenceReason]
(
	[Id]       Guid          NOT NULL,
	[Modified] DateTime2         NULL,
	[Name]     NVarChar(255)     NULL,

	CONSTRAINT [PK_AbsenceReason] PRIMARY KEY ([Id])
);

CREATE TABLE [Address]
(
	[Id]       Guid      NOT NULL,
	[Modified] DateTime2     NULL,

	CONSTRAINT [PK_Address] PRIMARY KEY ([Id])
);

CREATE TABLE [AreaGroup]
(
	[Id]           Guid          NOT NULL,
	[Modified]     DateTime2         NULL,
	[SubjectId]    Guid              NULL,
	[Name]         NVarChar(255)     NULL,
	[Abbreviation] NVarChar(255)     NULL,
	[Weight]       INTEGER           NULL,

	CONSTRAINT [PK_AreaGroup] PRIMARY KEY ([Id])
);

CREATE TABLE [CertificationItem]
(
	[Id]              Guid          NOT NULL,
	[Modified]        DateTime2         NULL,
	[CourseId]        Guid              NULL,
	[PupilId]         Guid              NULL,
	[SubjectId]       Guid              NULL,
	[CalculatedValue] NVarChar(255)     NULL,
	[DisplayValue]    NVarChar(255)     NULL,
	[IsLocked]        Bit               NULL,
	[Date]            DateTime2         NULL,
	[Period]          INTEGER           NULL,
	[Comment]         NVarChar(255)     NULL,

	CONSTRAINT [PK_CertificationItem] PRIMARY KEY ([Id])
);

CREATE TABLE [CertificationItemConfig]
(
	[Id]               Guid      NOT NULL,
	[Modified]         DateTime2     NULL,
	[CourseId]         Guid          NULL,
	[Period]           INTEGER       NULL,
	[MarkSystemTypeId] Guid          NULL,
	[UseTrend]         Bit           NULL,
	[OutputInterval]   Float         NULL,

	CONSTRAINT [PK_CertificationItemConfig] PRIMARY KEY ([Id])
);

CREATE TABLE [ConfigItem]
(
	[Id]       Guid          NOT NULL,
	[Modified] DateTime2         NULL,
	[Name]     NVarChar(255)     NULL,
	[Value]    NVarChar(255)     NULL,

	CONSTRAINT [PK_ConfigItem] PRIMARY KEY ([Id])
);

CREATE TABLE [Contact]
(
	[Id]       Guid      NOT NULL,
	[Modified] DateTime2     NULL,

	CONSTRAINT [PK_Contact] PRIMARY KEY ([Id])
);

CREATE TABLE [CourseToPupil]
(
	[Id]          Guid      NOT NULL,
	[Modified]    DateTime2     NULL,
	[CourseId]    Guid      NOT NULL,
	[PupilId]     Guid      NOT NULL,
	[ArchiveDate] DateTime2     NULL,

	CONSTRAINT [PK_CourseToPupil] PRIMARY KEY ([Id])
);

CREATE TABLE [DocumentInfo]
(
	[Id]       Guid      NOT NULL,
	[Modified] DateTime2     NULL,
	CONSTRAINT [PK_DocumentInfo] PRIMARY KEY ([Id])
);

CREATE TABLE [Guardian]
(
	[Id]             Guid          NOT NULL,
	[Modified]       DateTime2         NULL,
	[Name]           NVarChar(255)     NULL,
	[LastName]       NVarChar(255)     NULL,
	[Title]          NVarChar(255)     NULL,
	[LetterGretting] NVarChar(255)     NULL,
	[Comment]        NVarChar(255)     NULL,
	[Role]           NVarChar(255)     NULL,
	[PupilId]        Guid              NULL,
	[Street]         NVarChar(255)     NULL,
	[Country]        NVarChar(255)     NULL,
	[City]           NVarChar(255)     NULL,
	[Zip]            NVarChar(255)     NULL,
	[EMail]          NVarChar(255)     NULL,
	[ReachableAt]    NVarChar(255)     NULL,
	[PhoneNumber]    NVarChar(255)     NULL,
	[PhoneNumberTwo] NVarChar(255)     NULL,

	CONSTRAINT [PK_Guardian] PRIMARY KEY ([Id])
);

-- Probed by UnitOfWork.TestConnection and IsBackupValid ("Select Count(*) From Log").
CREATE TABLE [Log]
(
	[Id]       Guid      NOT NULL,
	[Modified] DateTime2     NULL,
	CONSTRAINT [PK_Log] PRIMARY KEY ([Id])
);

CREATE TABLE [MarkScale]
(
	[Id]                 Guid          NOT NULL,
	[Modified]           DateTime2         NULL,
	[Name]               NVarChar(255)     NULL,
	[MarkScaleType]      INTEGER           NULL,
	[Value]              NVarChar(255)     NULL,
	[Percentage]         NVarChar(255)     NULL,
	[MaxValue]           Float             NULL,
	[InputInterval]      Float             NULL,
	[OutputInterval]     Float             NULL,
	[ShowPercentage]     Bit               NULL,
	[UseTrend]           Bit               NULL,
	[DetailedPercentage] NVarChar(255)     NULL,
	[DetailedValue]      NVarChar(255)     NULL,
	[ShowAllMarks]       Bit               NULL,

	CONSTRAINT [PK_MarkScale] PRIMARY KEY ([Id])
);

CREATE TABLE [MarkScaleTemplate]
(
	[Id]                 Guid          NOT NULL,
	[Modified]           DateTime2         NULL,
	[Name]               NVarChar(255)     NULL,
	[MarkSystemTypeId]   Guid              NULL,
	[MarkScaleType]      INTEGER           NULL,
	[Value]              NVarChar(255)     NULL,
	[Percentage]         NVarChar(255)     NULL,
	[MaxValue]           Float             NULL,
	[InputInterval]      Float             NULL,
	[OutputInterval]     Float             NULL,
	[IsDefault]          Bit               NULL,
	[UseTrend]           Bit               NULL,
	[ShowAllMarks]       Bit               NULL,
	[MarkViewType]       INTEGER           NULL,
	[DetailedPercentage] NVarChar(255)     NULL,
	[DetailedValue]      NVarChar(255)     NULL,

	CONSTRAINT [PK_MarkScaleTemplate] PRIMARY KEY ([Id])
);

CREATE TABLE [MarkSystemConfig]
(
	[Id]               Guid      NOT NULL,
	[Modified]         DateTime2     NULL,
	[MarkSystemTypeId] Guid          NULL,
	[Digits]           INTEGER       NULL,
	[UseRounding]      Bit           NULL,
	[IsRoundingUp]     Bit           NULL,
	[UseTrend]         Bit           NULL,
	[TrendValue]       Float         NULL,

	CONSTRAINT [PK_MarkSystemConfig] PRIMARY KEY ([Id])
);

CREATE TABLE [Note]
(
	[Id]               Guid          NOT NULL,
	[Modified]         DateTime2         NULL,
	[Evaluation]       INTEGER           NULL,
	[Tag]              NVarChar(255)     NULL,
	[Date]             DateTime2         NULL,
	[Comment]          NVarChar(255)     NULL,
	[CourseId]         Guid              NULL,
	[OriginalCourseId] Guid              NULL,
	[PupilId]          Guid              NULL,
	[ArchiveDate]      DateTime2         NULL,

	CONSTRAINT [PK_Note] PRIMARY KEY ([Id])
);

CREATE TABLE [NoteTag]
(
	[Id]            Guid          NOT NULL,
	[Modified]      DateTime2         NULL,
	[Name]          NVarChar(255)     NULL,
	[IsUserdefined] Bit               NULL,

	CONSTRAINT [PK_NoteTag] PRIMARY KEY ([Id])
);

CREATE TABLE [Pupil]
(
	[Id]                    Guid          NOT NULL,
	[Modified]              DateTime2         NULL,
	[Gender]                INTEGER           NULL,
	[Name]                  NVarChar(255)     NULL,
	[LastName]              NVarChar(255)     NULL,
	[LetterGretting]        NVarChar(255)     NULL,
	[DateOfBirth]           DateTime2         NULL,
	[DayOfYearOfBirthDate]  INTEGER           NULL,
	[Comment]               NVarChar(255)     NULL,
	[ReligiousDenomination] NVarChar(255)     NULL,
	[Picture]               VarBinary         NULL,
	[Street]                NVarChar(255)     NULL,
	[Country]               NVarChar(255)     NULL,
	[City]                  NVarChar(255)     NULL,
	[Zip]                   NVarChar(255)     NULL,
	[EMail]                 NVarChar(255)     NULL,
	[ReachableAt]           NVarChar(255)     NULL,
	[PhoneNumber]           NVarChar(255)     NULL,
	[PhoneNumberTwo]        NVarChar(255)     NULL,

	CONSTRAINT [PK_Pupil] PRIMARY KEY ([Id])
);

CREATE TABLE [ScheduleItem]
(
	[Id]          Guid          NOT NULL,
	[Modified]    DateTime2         NULL,
	[Hour]        INTEGER           NULL,
	[Day]         DateTime2         NULL,
	[Duration]    INTEGER           NULL,
	[Caption]     NVarChar(255)     NULL,
	[Description] NVarChar(255)     NULL,
	[CourseId]    Guid              NULL,
	[SubjectId]   Guid              NULL,
	[Note]        NVarChar(255)     NULL,
	[Background]  NVarChar(255)     NULL,

	CONSTRAINT [PK_ScheduleItem] PRIMARY KEY ([Id])
);

CREATE TABLE [ScheduleTimeItem]
(
	[Id]        Guid      NOT NULL,
	[Modified]  DateTime2     NULL,
	[Hour]      INTEGER       NULL,
	[StartTime] DateTime2     NULL,
	[EndTime]   DateTime2     NULL,

	CONSTRAINT [PK_ScheduleTimeItem] PRIMARY KEY ([Id])
);

CREATE TABLE [SeatingPlanner]
(
	[Id]         Guid      NOT NULL,
	[Modified]   DateTime2     NULL,
	[CourseId]   Guid          NULL,
	[PupilId]    Guid          NULL,
	[PosX]       Float         NULL,
	[PosY]       Float         NULL,
	[IsAssigned] Bit           NULL,
	[Angle]      Float         NULL,

	CONSTRAINT [PK_SeatingPlanner] PRIMARY KEY ([Id])
);

CREATE TABLE [TestItem]
(
	[Id]            Guid          NOT NULL,
	[Modified]      DateTime2         NULL,
	[TestSetId]     Guid              NULL,
	[PupilId]       Guid              NULL,
	[Value]         Float             NULL,
	[Score]         Float             NULL,
	[DisplayValue]  NVarChar(255)     NULL,
	[Comment]       NVarChar(255)     NULL,
	[PupilFullname] NVarChar(255)     NULL,

	CONSTRAINT [PK_TestItem] PRIMARY KEY ([Id])
);

CREATE TABLE [TestSet]
(
	[Id]            Guid          NOT NULL,
	[Modified]      DateTime2         NULL,
	[CourseId]      Guid              NULL,
	[SubjectId]     Guid              NULL,
	[SubjectAreaId] Guid              NULL,
	[MarkScaleId]   Guid              NULL,
	[Date]          DateTime2         NULL,
	[Name]          NVarChar(255)     NULL,
	[Comment]       NVarChar(255)     NULL,
	[Weight]        INTEGER           NULL,
	[TestSetType]   INTEGER           NULL,

	CONSTRAINT [PK_TestSet] PRIMARY KEY ([Id])
);

CREATE TABLE [s_Course]
(
	[Id]                   Guid          NOT NULL,
	[Modified]             DateTime2         NULL,
	[Scale]                Float             NULL,
	[Name]                 NVarChar(255)     NULL,
	[Comment]              NVarChar(255)     NULL,
	[LastDateOfPeriod1]    DateTime2         NULL,
	[ArchiveDate]          DateTime2         NULL,
	[MarkSystemConfigId]   Guid              NULL,
	[FirstDayOfSchoolYear] DateTime2     NOT NULL,
	[LastDayOfSchoolYear]  DateTime2     NOT NULL,

	CONSTRAINT [PK_s_Course] PRIMARY KEY ([Id])
);

CREATE TABLE [subject]
(
	[Id]                                 Guid          NOT NULL,
	[Modified]                           DateTime2         NULL,
	[course_id]                          Guid              NULL,
	[name]                               NVarChar(255)     NULL,
	[abbreviation]                       NVarChar(255)     NULL,
	[weight]                             INTEGER           NULL,
	[weighting_by_area]                  Bit               NULL,
	[position]                           INTEGER           NULL,
	[subject_area_avg]                   Bit               NULL,
	[group_avg]                          Bit               NULL,
	[avg_certification_calculation]      Bit               NULL,
	[standard_certification_calculation] Bit               NULL,
	[certification_marks]                Bit               NULL,
	[weighting_first_half_year]          INTEGER           NULL,
	[weighting_second_half_year]         INTEGER           NULL,

	CONSTRAINT [PK_subject] PRIMARY KEY ([Id])
);

CREATE TABLE [subject_area]
(
	[Id]            Guid          NOT NULL,
	[Modified]      DateTime2         NULL,
	[subject_id]    Guid              NULL,
	[area_group_id] Guid              NULL,
	[name]          NVarChar(255)     NULL,
	[abbreviation]  NVarChar(255)     NULL,
	[weight]        INTEGER           NULL,

	CONSTRAINT [PK_subject_area] PRIMARY KEY ([Id])
);

CREATE TABLE [task]
(
	[Id]                 Guid          NOT NULL,
	[Modified]           DateTime2         NULL,
	[start_time]         DateTime2         NULL,
	[status]             INTEGER           NULL,
	[finish_time]        DateTime2         NULL,
	[description]        NVarChar(255)     NULL,
	[course_id]          Guid              NULL,
	[original_course_id] Guid              NULL,
	[pupil_id]           Guid              NULL,
	[archive_date]       DateTime2         NULL,

	CONSTRAINT [PK_task] PRIMARY KEY ([Id])
);

CREATE TABLE [teacher]
(
	[Id]                       Guid          NOT NULL,
	[Modified]                 DateTime2         NULL,
	[name]                     NVarChar(255)     NULL,
	[lastname]                 NVarChar(255)     NULL,
	[title]                    NVarChar(255)     NULL,
	[letter_gretting]          NVarChar(255)     NULL,
	[date_of_birth]            DateTime2         NULL,
	[day_of_year_of_birthdate] INTEGER           NULL,
	[comment]                  NVarChar(255)     NULL,
	[course_id]                Guid          NOT NULL,
	[street]                   NVarChar(255)     NULL,
	[country]                  NVarChar(255)     NULL,
	[city]                     NVarChar(255)     NULL,
	[zip]                      NVarChar(255)     NULL,
	[email]                    NVarChar(255)     NULL,
	[reachable_at]             NVarChar(255)     NULL,
	[phone_number]             NVarChar(255)     NULL,
	[phone_number_two]         NVarChar(255)     NULL,

	CONSTRAINT [PK_teacher] PRIMARY KEY ([Id])
);
