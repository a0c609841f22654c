/*
 * Times two simple loops, one adding random integers and one adding random doubles, and passes the
 * formatted timings to the UI thread, where MainWindow shows them and re-enables the test button.
 */
using System;
using System.Diagnostics;
using System.Windows;

using Data4Net;

namespace ImgTool
{
    public class SystemTestPerf
    {
        public delegate void ShowTestSystemDelegate(string msg);
        /// <summary>
        /// Must hold a MainWindow before a test ends, because ShowTestSystem casts it.
        /// </summary>
        public static Window _win;

        public delegate void TestSystemDelegate(int testTimes);
        public static void TestSystem(int testTimes)
        {
            Stopwatch sw = null;
            string strMsg = "";
            double _testRunTime_Int = 0;
            double _testRunTime_Double = 0;

            #region "int"
            sw = LogLevel.GetRunTimeStart();
            int _testInt = 0;
            for (int i = 0; i < testTimes; i++)
            {
                // A new Random, seeded from a fresh Guid hash, is built on every pass, so the
                // timing also covers Guid creation and Random construction.
                Random ran = new Random(Guid.NewGuid().GetHashCode());
                _testInt = _testInt + ran.Next(0, 1000);
            }
            _testRunTime_Int = LogLevel.GetRunTimeStop(sw);
            // Timings are printed with two decimals, e.g. 12.345 becomes "12.35".
            strMsg = strMsg + "Int: " + _testRunTime_Int.ToString("0.00") + System.Environment.NewLine;
            #endregion
            #region "double"
            sw = LogLevel.GetRunTimeStart();
            double _testDouble = 0.0;
            for (int i = 0; i < testTimes; i++)
            {
                Random ran = new Random(Guid.NewGuid().GetHashCode());
                _testDouble = _testDouble + ran.NextDouble();
            }
            _testRunTime_Double = LogLevel.GetRunTimeStop(sw);
            strMsg = strMsg + "Float: " + _testRunTime_Double.ToString("0.00") + System.Environment.NewLine;
            #endregion

            ShowTestSystemDelegate deleShowTestSystem = new ShowTestSystemDelegate(ShowTestSystem);
            // Dispatcher.Invoke waits until ShowTestSystem has run on the UI thread.
            Application.Current.Dispatcher.Invoke(deleShowTestSystem, strMsg);
        }

        private static void ShowTestSystem(string msg)
        {
            ((MainWindow)_win).txtSystemTest.Text = msg;
            ((MainWindow)_win).btnSystemTest.IsEnabled = true;
            ((MainWindow)_win).btnSystemTest.Content = "开始测试";
        }
    }
}
