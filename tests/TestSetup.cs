// 测试程序集的设置：Windows Forms控件在单一的STA线程上依次测试
using System.Threading;
using NUnit.Framework;

[assembly: Apartment(ApartmentState.STA)]
[assembly: NonParallelizable]
[assembly: LevelOfParallelism(1)]
