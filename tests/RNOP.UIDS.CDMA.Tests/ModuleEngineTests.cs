/*
 * Runs ModuleFlow over three modules that share one TrailContext, and checks module order, the
 * result units and config overrides. Flow registers this assembly's ServiceImplementation types
 * with ServiceLocator, then builds a flow from module keys. TestFirst and TestLast have no config
 * registered, while TestSecondConfig is registered under TestSecondModule's name. The facts show
 * that string overrides are parsed to each property's declared type, and that a category other
 * than continue ends the flow early.
 */
using System;
using System.Collections.Generic;
using System.Data;
using Ralvitor.RNOP.Common.Jobs;
using RNOP.Framework;
using RNOP.Framework.Attributes;
using RNOP.UIDS.Share.BLL.SyntheticAnalysis;
using Xunit;

namespace RNOP.UIDS.CDMA.Tests
{
    /// <summary>
    /// The trail list is stored in Conditions, and the property casts it back on each read, so
    /// every module that gets this context appends to the same list.
    /// </summary>
    public class TrailContext : AbstractContext
    {
        public TrailContext() { Conditions["Trail"] = new List<string>(); }
        public List<string> Trail { get { return (List<string>)Conditions["Trail"]; } }
    }

    // 记下执行顺序和上一个模块（同CongestionReason），结果编号取自配置，没有配置时为0（同SearchWinCheck，算作第一个分类）
    public abstract class TrailModule : AbstractModule<TrailContext>
    {
        /// <summary>
        /// The key is passed to ModuleInfo twice, together with two result categories. GetCategory
        /// counts categories from 1.
        /// </summary>
        protected TrailModule(string key, IResultsCollection results)
            : base(new ModuleInfo(key, key, "测试", "", null, new[] { "继续", "停止" }), results) { }
        public override ResultUnit DoExecute()
        {
            // ExecutedModules is read before this module joins it, so its last entry is the
            // previous module. For the first module the list is empty and only its own key is
            // recorded.
            IList<IModule> executed = ResultsCollection.ExecutedModules;
            Context.Trail.Add(Info.Key + (executed.Count > 0 ? " after " + executed[executed.Count - 1].Info.Key : ""));
            // TestFirst and TestLast have no registered config, so they take this branch and
            // return category 0.
            if (Config == null)
                return new DataSetResultUnit(Info, 0, new DataSet());
            // Each cast expects the type of the config value: int for Category, float for Rate,
            // bool for Used. With the defaults, the description is "0.5 True".
            return new ResultUnit(Info, (int)Config.Get("Category")) { ResultDescription = (float)Config.Get("Rate") + " " + (bool)Config.Get("Used") };
        }
    }

    [ServiceImplementation(typeof(IModule), Name = "TestFirst")]
    public class TestFirstModule : TrailModule { public TestFirstModule(IResultsCollection r) : base("TestFirst", r) { } }

    [ServiceImplementation(typeof(IModule), Name = "TestSecond")]
    public class TestSecondModule : TrailModule { public TestSecondModule(IResultsCollection r) : base("TestSecond", r) { } }

    [ServiceImplementation(typeof(IModule), Name = "TestLast")]
    public class TestLastModule : TrailModule { public TestLastModule(IResultsCollection r) : base("TestLast", r) { } }

    [ServiceImplementation(typeof(IModuleConfig), Name = "TestSecond")]
    public class TestSecondConfig : AbstractConfig
    {
        public TestSecondConfig() : base("Second") { }
        protected override IList<ConfigProperty> GetPropertyDescriptors()
        {
            return new List<ConfigProperty>
            {
                new ConfigProperty("Rate", "比例", "", ConfigPropertyTypes.Percent, false, 0.5f),
                new ConfigProperty("Threshold", "成功率阈值", "", ConfigPropertyTypes.Percent, false, 99),
                new ConfigProperty("Used", "是否使用", "", ConfigPropertyTypes.Bool, false, true),
                new ConfigProperty("Category", "结果编号", "", ConfigPropertyTypes.Int, false, AbstractModule<TrailContext>.COMMAND_CONTINUE),
                new ConfigProperty("Day", "日", "", ConfigPropertyTypes.Enum, false, Enum.GetNames(typeof(DayOfWeek)), DayOfWeek.Monday)
            };
        }
    }

    public class ModuleEngineTests
    {
        private static ModuleFlow Flow(params string[] keys)
        {
            // Registering this assembly is what lets the Test* modules and TestSecondConfig be
            // found by their keys.
            ServiceLocator.Register(typeof(ModuleEngineTests).Assembly);
            return new ModuleFlow(keys) { JobProgressListener = new JobProgressListenerToConsole() };
        }

        [Fact]
        public void ModulesRunInOrderOnOneContextAndSeeEarlierModules()
        {
            TrailContext context = new TrailContext();
            ResultsCollection results = Flow("TestFirst", "TestSecond", "TestLast").Execute(context);

            Assert.Equal(new[] { "TestFirst", "TestSecond after TestFirst", "TestLast after TestSecond" }, context.Trail);
            Assert.Equal(3, results.ExecutedModules.Count);
            Assert.Equal("0.5 True", results[results.ExecutedModules[1]].ResultDescription);
            // The first module's unit was built with 0, yet GetCategory reports 1 for it.
            Assert.Equal(1, ModuleFlow.GetCategory(results[results.ExecutedModules[0]]));
        }

        [Fact]
        public void ConfigOverridesTakeTheDeclaredTypeAndKeepTheDefaultsOwnWhereTheyCan()
        {
            IModuleConfig config = new TestSecondConfig();
            // Rate's default is the float 0.5f, so "0.25" is kept as a float. Threshold's default
            // is the int 99, which cannot hold 0.95, so that value comes back as a double.
            config.SetValue("Rate", "0.25");
            config.SetValue("Threshold", "0.95");
            Assert.Equal(0.95, (double)config.Get("Threshold"));
            // Enum properties are parsed from a member name into DayOfWeek.
            config.SetValue("Day", "Friday");
            Assert.Equal(0.25f, (float)config.Get("Rate"));
            Assert.Equal(DayOfWeek.Friday, config.Get("Day"));
            // A property that is never set keeps its default.
            Assert.True((bool)config.Get("Used"));
            // An unknown property name throws ArgumentException. An Int property given "1.5"
            // throws FormatException.
            Assert.Throws<ArgumentException>(() => config.SetValue("Rat", "1"));
            Assert.Throws<FormatException>(() => config.SetValue("Category", "1.5"));
            // Setting a config value for a module that is not in the flow throws
            // ArgumentException.
            Assert.Throws<ArgumentException>(() => Flow("TestFirst").SetConfigValue("TestSecond", "Rate", "1"));
        }

        [Fact]
        public void FlowStopsAfterACategoryOtherThanContinue()
        {
            ModuleFlow flow = Flow("TestFirst", "TestSecond", "TestLast");
            // Category 2 differs from the continue default, so the flow stops after TestSecond and
            // TestLast never runs.
            flow.SetConfigValue("TestSecond", "Category", "2");
            // "false" is parsed to a bool, and it shows in TestSecond's description as "0.5
            // False".
            flow.SetConfigValue("TestSecond", "Used", "false");
            ResultsCollection results = flow.Execute(new TrailContext());

            Assert.Equal(2, results.ExecutedModules.Count);
            Assert.Equal(2, ModuleFlow.GetCategory(results[results.ExecutedModules[1]]));
            Assert.Equal("0.5 False", results[results.ExecutedModules[1]].ResultDescription);
        }
    }
}
