/*
 * Exercises ParameterTable through NUnit tests: a grid of values with one column per named
 * parameter and one row per region. Further tests cover RESFile reading and writing, TACTable unit
 * conversion and DFT decimal-comma parsing. Most tests build the same three-region table
 * (Reg1..Reg3) with two parameters and then check one access path. Parameters addresses columns by
 * index or by name in any case, Regions addresses rows, and the table's own indexer takes the
 * parameter first and the region second. Tables can be filled region-first or parameter-first, and
 * Equals treats both routes alike. The ExternalData tests need a fixed data path and an external
 * program, while the RES tests write their own input to the temp folder.
 */
using System;
using NUnit.Framework;
using System.Data;

namespace ValleVik.Curve
{
    /// <summary>
    /// Summary description for NUnitTestbench.
    /// </summary>
    [TestFixture]
    public class NUnitTestbench_ParameterTable
    {
        /// <summary>
        /// Only Test4_1 uses this field; every other test builds a local table, so no state passes
        /// from one test to the next.
        /// </summary>
        ParameterTable table;
        /// <summary>
        /// Runs before each test but does nothing, so each test starts from a table it creates
        /// itself.
        /// </summary>
        [SetUp]
        public void Init()
        {
        }

        /// <summary>
        /// ExpectedException makes this pass only when DuplicateNameException escapes the Add call.
        /// A brand-new table, with no parameter or region added yet, already rejects "Region" as a
        /// parameter name.
        /// </summary>
        [Test] [ExpectedException(typeof(DuplicateNameException))]
        public void Test4_1_AddDuplicateParameter()
        {
            table = new ParameterTable();
            table.Parameters.Add("Region", new TableCell[]{});
        }

        [Test]
        public void Test2_1_AddParameters()
        {
            // Regions go in first with empty value arrays, since there are no parameters yet to
            // give values for. Each Parameters.Add then supplies one value per existing region, in
            // region order.
            ParameterTable jaltetor = new ParameterTable();

            jaltetor.Regions.Add(new RegionCell(new RegionCell.RegionStruct("Reg1")), new TableCell[]{});
            jaltetor.Regions.Add(new RegionCell(new RegionCell.RegionStruct("Reg2")), new TableCell[]{});
            jaltetor.Regions.Add(new RegionCell(new RegionCell.RegionStruct("Reg3")), new TableCell[]{});

            jaltetor.Parameters.Add("MyOwn", new TableCell[]{new RESCell(1), new RESCell(2), new RESCell(3)});
            jaltetor.Parameters.Add("Second", new TableCell[]{new RESCell(5), new RESCell(6.5), new RESCell(7)});

            // Parameters[p] returns the column of parameter p, indexed by region, so [1][2] is
            // Second in Reg3, which is 7. The IsFalse lines catch a lookup that hands back the
            // wrong cell.
            Assert.IsTrue(jaltetor.Parameters[0][0].Value == new RESCell(1).Value);
            Assert.IsFalse(jaltetor.Parameters[0][0].Value == new RESCell(5).Value);
            Assert.IsTrue(jaltetor.Parameters[1][2].Value == new RESCell(7).Value);
            Assert.IsFalse(jaltetor.Parameters[1][2].Value == new RESCell(5).Value);

            // Name lookup ignores case: "myown" and "second" find the columns added as "MyOwn" and
            // "Second".
            Assert.IsTrue(jaltetor.Parameters["MyOwn"][0].Value == new RESCell(1).Value);
            Assert.IsFalse(jaltetor.Parameters["myown"][0].Value == new RESCell(5).Value);
            Assert.IsTrue(jaltetor.Parameters["second"][2].Value == new RESCell(7).Value);
            Assert.IsFalse(jaltetor.Parameters["Second"][2].Value == new RESCell(5).Value);

            // Prints the table for reading by eye; nothing is asserted on the text.
            Console.WriteLine(jaltetor.ToString());
        }

        [Test]
        public void Test1_1_Get_region_index()
        {
            ParameterTable jaltetor = new ParameterTable();

            jaltetor.Regions.Add(new RegionCell(new RegionCell.RegionStruct("Reg1")), new TableCell[]{});
            jaltetor.Regions.Add(new RegionCell(new RegionCell.RegionStruct("Reg2")), new TableCell[]{});
            jaltetor.Regions.Add(new RegionCell(new RegionCell.RegionStruct("Reg3")), new TableCell[]{});

            // RESCell(2, 5) carries a value and, as Test3_2 asserts through SD, a standard
            // deviation of 5; only the value matters here.
            jaltetor.Parameters.Add("MyOwn", new TableCell[]{new RESCell(1), new RESCell(2, 5), new RESCell(3)});
            
            // GetIndex matches region names without regard to case and returns the position in
            // insertion order, so "reg1" gives 0 and "reg3" gives 2.
            Assert.IsTrue(jaltetor.Regions.GetIndex("reg1") == 0);
            Assert.IsTrue(jaltetor.Regions.GetIndex("reg2") == 1);
            Assert.IsTrue(jaltetor.Regions.GetIndex("reg3") == 2);
            
        }
        [Test]
        public void Test3_1_Constructors()
        {
            ParameterTable jaltetor = new ParameterTable();

            jaltetor.Regions.Add(new RegionCell(new RegionCell.RegionStruct("Reg1")), new TableCell[]{});
            jaltetor.Regions.Add(new RegionCell(new RegionCell.RegionStruct("Reg2")), new TableCell[]{});
            jaltetor.Regions.Add(new RegionCell(new RegionCell.RegionStruct("Reg3")), new TableCell[]{});

            jaltetor.Parameters.Add("MyOwn", new TableCell[]{new RESCell(1), new RESCell(2, 5), new RESCell(3)});
            jaltetor.Parameters.Add("Second", new TableCell[]{new RESCell(5), new RESCell(6.5), new RESCell(7)});

            // The same content built a second way: the constructor takes the region headers up
            // front, so the parameters that follow only need their value columns.
            ParameterTable jaltetor_reg2 = new ParameterTable(new RegionCell[]{
                                                                             new RegionCell(new RegionCell.RegionStruct("Reg1")),
                                                                             new RegionCell(new RegionCell.RegionStruct("Reg2")),
                                                                             new RegionCell(new RegionCell.RegionStruct("Reg3"))
                                                                         });
            jaltetor_reg2.Parameters.Add("MyOwn", new TableCell[]{new RESCell(1), new RESCell(2, 5), new RESCell(3)});
            jaltetor_reg2.Parameters.Add("Second", new TableCell[]{new RESCell(5), new RESCell(6.5), new RESCell(7)});

            // The copy must not carry over the parameters of jaltetor. Adding "MyOwn" again would
            // otherwise hit the duplicate-name rule.
            ParameterTable jaltetor_cpy = new ParameterTable(jaltetor);
            jaltetor_cpy.Parameters.Add("MyOwn", new TableCell[]{new RESCell(1), new RESCell(2, 5), new RESCell(3)});
            jaltetor_cpy.Parameters.Add("Second", new TableCell[]{new RESCell(5), new RESCell(6.5), new RESCell(7)});
            
            // A third, transposed route: the constructor fixes the parameter names, and each
            // Regions.Add supplies one row, ordered by parameter. The row for Reg2, {2 (SD 5),
            // 6.5}, is the second entry of each column above.
            ParameterTable jaltetor_param1 = new ParameterTable(new string[]{"MyOwn", "Second"});

            jaltetor_param1.Regions.Add(new RegionCell(new RegionCell.RegionStruct("Reg1")), new TableCell[]{new RESCell(1), new RESCell(5)});
            jaltetor_param1.Regions.Add(new RegionCell(new RegionCell.RegionStruct("Reg2")), new TableCell[]{new RESCell(2, 5), new RESCell(6.5)});
            jaltetor_param1.Regions.Add(new RegionCell(new RegionCell.RegionStruct("Reg3")), new TableCell[]{new RESCell(3), new RESCell(7)});

            // Equals compares content, not references or build order. All four tables hold the
            // same names and values, so each comparison holds.
            Assert.IsTrue(jaltetor.Equals(jaltetor_reg2));
            Assert.IsTrue(jaltetor.Equals(jaltetor_cpy));
            Assert.IsTrue(jaltetor.Equals(jaltetor_param1));

        }
        [Test]
        public void Test3_2_Remove_regions_parameters()
        {
            ParameterTable jaltetor = new ParameterTable();

            jaltetor.Regions.Add(new RegionCell(new RegionCell.RegionStruct("Reg1")), new TableCell[]{});
            jaltetor.Regions.Add(new RegionCell(new RegionCell.RegionStruct("Reg2")), new TableCell[]{});
            jaltetor.Regions.Add(new RegionCell(new RegionCell.RegionStruct("Reg3")), new TableCell[]{});

            jaltetor.Parameters.Add("MyOwn", new TableCell[]{new RESCell(1), new RESCell(2, 5), new RESCell(3)});
            jaltetor.Parameters.Add("Second", new TableCell[]{new RESCell(5), new RESCell(6.5), new RESCell(7)});

            // Removing parameter 1 leaves parameter 0 untouched, including the SD carried by its
            // middle cell.
            Assert.IsTrue(jaltetor.Parameters.Count == 2);
            jaltetor.Parameters.Remove(1);
            Assert.IsTrue(jaltetor.Parameters.Count == 1);
            // Value compares directly with numbers, while SD is reached only by casting the stored
            // TableCell to RESCell.
            Assert.IsTrue(jaltetor.Parameters["MyOwn"][0].Value == 1);
            Assert.IsTrue(jaltetor.Parameters["MyOwn"][1].Value == 2);
            Assert.IsTrue(((RESCell)jaltetor.Parameters["MyOwn"][1]).SD == 5);

            // Second is added again so the region rows below have two values each; Reg2's row now
            // reads {2 (SD 5), 6.5}.
            jaltetor.Parameters.Add("Second", new TableCell[]{new RESCell(5), new RESCell(6.5), new RESCell(7)});


            Assert.IsTrue(jaltetor.Regions.Count == 3);
            // Remove(2) drops Reg3 and leaves Reg2 at index 1. Remove(0) then drops Reg1 and
            // shifts Reg2 to index 0, which is why the same row is checked at [1] and then at [0].
            jaltetor.Regions.Remove(2);
            Assert.IsTrue(jaltetor.Regions.Count == 2);
            Assert.IsTrue(jaltetor.Regions[1][0].Value == 2);
            Assert.IsTrue(((RESCell)jaltetor.Regions[1][0]).SD == 5);
            jaltetor.Regions.Remove(0);
            Assert.IsTrue(jaltetor.Regions.Count == 1);
            Assert.IsTrue(jaltetor.Regions[0][0].Value == 2);
            Assert.IsTrue(((RESCell)jaltetor.Regions[0][0]).SD == 5);
            Assert.IsTrue(jaltetor.Regions[0][1].Value == 6.5);

        }
        [Test]
        public void Test2_2_Get_Set_Parameters()
        {
            ParameterTable jaltetor = new ParameterTable();

            jaltetor.Regions.Add(new RegionCell(new RegionCell.RegionStruct("Reg1")), new TableCell[]{});
            jaltetor.Regions.Add(new RegionCell(new RegionCell.RegionStruct("Reg2")), new TableCell[]{});
            jaltetor.Regions.Add(new RegionCell(new RegionCell.RegionStruct("Reg3")), new TableCell[]{});

            jaltetor.Parameters.Add("MyOwn", new TableCell[]{new RESCell(1), new RESCell(2), new RESCell(3)});
            jaltetor.Parameters.Add("Second", new TableCell[]{new RESCell(5), new RESCell(6.5), new RESCell(7)});

            Assert.IsTrue(jaltetor.Parameters[0][0].Value == new RESCell(1).Value);
            Assert.IsFalse(jaltetor.Parameters[0][0].Value == new RESCell(5).Value);
            Assert.IsTrue(jaltetor.Parameters[1][2].Value == new RESCell(7).Value);
            Assert.IsFalse(jaltetor.Parameters[1][2].Value == new RESCell(5).Value);

            // Assigning Parameters[index] or Parameters[name] replaces the whole column, three
            // values for three regions. The name setter also ignores case.
            jaltetor.Parameters[0] = new RESCell[]{new RESCell(11), new RESCell(12), new RESCell(13)};
            jaltetor.Parameters["second"] = new RESCell[]{new RESCell(16), new RESCell(17), new RESCell(18)};

            Assert.IsTrue(jaltetor.Parameters[0][0].Value == new RESCell(11).Value);
            Assert.IsFalse(jaltetor.Parameters[0][0].Value == new RESCell(5).Value);
            Assert.IsTrue(jaltetor.Parameters[1][2].Value == new RESCell(18).Value);
            Assert.IsFalse(jaltetor.Parameters[1][2].Value == new RESCell(5).Value);

            // Get(name) returns the column as an array; mc[1] is Reg2, which the setter above made
            // 12.
            TableCell[] mc = jaltetor.Parameters.Get("MyOwn");

            Assert.IsTrue(mc[1].Value == 12);

            // The two-key indexer addresses one cell as (parameter, region). Get(0,1) reads that
            // same cell by parameter index, so both see 2.
            jaltetor.Parameters["MyOwn",1] = new RESCell(2);

            Assert.IsTrue(jaltetor.Parameters["MyOwn",1].Value == 2);
            Assert.IsTrue(jaltetor.Parameters.Get(0,1).Value == 2);

            // A region added with only its header has empty cells, which come back as null.
            jaltetor.Regions.Add(new RegionCell(new RegionCell.RegionStruct("Reg4")));
            // The row length follows the parameter count, which is two here, not the number of
            // regions.
            Assert.AreEqual(new TableCell[]{null, null}, jaltetor.Regions[3]);
        }
        [Test]
        public void Test1_2_Add_Regions()
        {
            ParameterTable jaltetor = new ParameterTable();

            // Built in the reverse order of Test2_1: parameters first, with empty columns because
            // no region exists yet. Add(string[]) appends several names at once, and each region
            // row must then carry four values, one per parameter in the order added.
            jaltetor.Parameters.Add("param1", new TableCell[]{});
            jaltetor.Parameters.Add("param2", new TableCell[]{});
            jaltetor.Parameters.Add(new string[]{"param3", "param4"});

            // A RESCell[] is accepted where TableCell[] is expected, through C# array covariance.
            jaltetor.Regions.Add(new RegionCell(new RegionCell.RegionStruct("Region1","Jee","plane")), new RESCell[]{new RESCell(1), new RESCell(2), 
                                                                                                                   new RESCell(3), new RESCell(4)});

            jaltetor.Regions.Add(new RegionCell(new RegionCell.RegionStruct("Region2","Jee","plane2")), new TableCell[]{new RESCell(11), new RESCell(12), 
                                                                                                                      new RESCell(13), new RESCell(14)});

            Assert.IsTrue(jaltetor.Regions[0][0].Value == 1);
            Assert.IsTrue(jaltetor.Regions[1][0].Value == 11);
            Assert.IsTrue(jaltetor.Regions[1][3].Value == 14);

            // GetParameters(r) returns the row of region r, the same values Regions[r] gives.
            Assert.IsTrue(jaltetor.Regions.GetParameters(1)[3].Value == 14);

            // AddAt(0, ...) inserts before the existing rows, so Region1 moves to index 1 and
            // Region2 to index 2. Region2's fourth value, 14, is now at [2][3].
            jaltetor.Regions.AddAt(0, new RegionCell(new RegionCell.RegionStruct("AddAt","huu","plane")), new TableCell[]{new RESCell(21), new RESCell(22), 
                                                                                                                  new RESCell(23), new RESCell(24)});
            Assert.IsTrue(jaltetor.Regions[0][0].Value == 21);
            Assert.IsTrue(jaltetor.Regions[2][3].Value == 14);

        }
        [Test]
        public void Test1_3_Get_Set_Regions()
        {
            ParameterTable jaltetor = new ParameterTable();

            jaltetor.Regions.Add(new RegionCell(new RegionCell.RegionStruct("Reg1")), new TableCell[]{});
            jaltetor.Regions.Add(new RegionCell(new RegionCell.RegionStruct("Reg2")), new TableCell[]{});
            jaltetor.Regions.Add(new RegionCell(new RegionCell.RegionStruct("Reg3")), new TableCell[]{});

            jaltetor.Parameters.Add("MyOwn", new TableCell[]{new RESCell(1), new RESCell(2), new RESCell(3)});
            jaltetor.Parameters.Add("Second", new TableCell[]{new RESCell(5), new RESCell(6.5), new RESCell(7)});

            Assert.IsTrue(jaltetor.Parameters[0][0].Value == new RESCell(1).Value);
            Assert.IsFalse(jaltetor.Parameters[0][0].Value == new RESCell(5).Value);

            // SetParameters replaces the row of region 0 with one value per parameter. The table
            // indexer reads it back as [parameter, region]: [0,0] is MyOwn in Reg1 = 40, and [1,0]
            // is Second in Reg1 = 41.
            jaltetor.Regions.SetParameters(0, new TableCell[]{new TableCell(40),new TableCell(41)});

            Assert.IsTrue(jaltetor[0,0].Value == 40);
            Assert.IsTrue(jaltetor[1,0].Value == 41);

            TableCell[] tt = jaltetor.Regions.GetParameters(0);

            Assert.IsTrue(tt[0].Value == 40);
            Assert.IsTrue(tt[1].Value == 41);

            // Regions.Get takes (region, parameter), the reverse of the table indexer, and its
            // result compares directly with a number.
            Assert.IsTrue(jaltetor.Regions.Get(0,0) == 40);
            Assert.IsTrue(jaltetor.Regions.Get(0,1) == 41);

            // Set(1,1,...) writes Second in Reg2, replacing 6.5 with 55.
            jaltetor.Regions.Set(1,1,new TableCell(55));
            Assert.IsTrue(jaltetor.Regions.Get(1, 1) == 55);
        }

        [Test]
        public void Test4_2_Boundary_Checks()
        {
            Console.WriteLine("TESTING INDEX BOUNDARIES:");
            ParameterTable jaltetor = new ParameterTable();

            jaltetor.Regions.Add(new RegionCell(new RegionCell.RegionStruct("Reg1")), new TableCell[]{});
            jaltetor.Regions.Add(new RegionCell(new RegionCell.RegionStruct("Reg2")), new TableCell[]{});
            jaltetor.Regions.Add(new RegionCell(new RegionCell.RegionStruct("Reg3")), new TableCell[]{});

            jaltetor.Parameters.Add("MyOwn", new TableCell[]{new RESCell(1), new RESCell(2), new RESCell(3)});
            jaltetor.Parameters.Add("Second", new TableCell[]{new RESCell(5), new RESCell(6.5), new RESCell(7)});
            // Each pass makes exactly one call with an index just outside the valid range. That
            // range is parameters 0..1, regions 0..2, and for AddAt 0..3. Every call must throw
            // JALTETORParameterTableException with "out of bounds" in its message.
            for(int i=0;i <=40;i++)
            {
                try
                {
                    // Parameter calls take a parameter index first, and with two parameters 2 is
                    // the first invalid one. Where a region index follows, as in Set(0,3), three
                    // regions make 3 the first invalid one.
                    if( i == 0) jaltetor.Parameters.Get(-1);
                    if( i == 1) jaltetor.Parameters.Get(2);
                    if( i == 2) jaltetor.Parameters.GetName(-1);
                    if( i == 3) jaltetor.Parameters.GetName(2);
                    if( i == 4) jaltetor.Parameters.Remove(-1);
                    if( i == 5) jaltetor.Parameters.Remove(2);
                    if( i == 6) jaltetor.Parameters.Set(-1, new TableCell[]{new TableCell(1), new TableCell(2), new TableCell(3)});
                    if( i == 7) jaltetor.Parameters.Set(2, new TableCell[]{new TableCell(1), new TableCell(2), new TableCell(3)});
                    if( i == 8) jaltetor.Parameters.SetName(-1, "g");
                    if( i == 9) jaltetor.Parameters.SetName(2, "g");
                    if( i == 10)jaltetor.Parameters.Sort(-1,false);
                    if( i == 11)jaltetor.Parameters.Sort(2,false);
                    if( i == 12)jaltetor.Parameters.Set(-1,2,new TableCell(2));
                    if( i == 13)jaltetor.Parameters.Set(2,2,new TableCell(2));
                    if( i == 14)jaltetor.Parameters.Set(0,3,new TableCell(2));
                    if( i == 15)jaltetor.Parameters.Set(0,-1,new TableCell(2));
                    // The table indexer is [parameter, region], so 2 is out of range on the first
                    // index and 3 on the second.
                    if( i == 16)jaltetor[-1, -1].Value = 2;
                    if( i == 17)jaltetor[-1,0].Value = 2;
                    if( i == 18)jaltetor[2,0].Value = 2;
                    if( i == 19)jaltetor[0,-1].Value = 2;
                    if( i == 20)jaltetor[0,3].Value = 2;
                    // Region calls take a region index first, where 3 is the first invalid one.
                    // Get and Set take a parameter index second, where 2 is already out of range.
                    if( i == 21)jaltetor.Regions.GetHeader(-1);
                    if( i == 22)jaltetor.Regions.GetHeader(3);
                    if( i == 23)jaltetor.Regions.SetHeader(-1, new RegionCell());
                    if( i == 24)jaltetor.Regions.SetHeader(-3, new RegionCell());
                    // AddAt accepts 0..3, with 3 meaning the end, so only -1 and 4 fall outside.
                    if( i == 25)jaltetor.Regions.AddAt(-1, new RegionCell(), new TableCell[]{new TableCell(1), new TableCell(1)});
                    if( i == 26)jaltetor.Regions.AddAt(4, new RegionCell(), new TableCell[]{new TableCell(1), new TableCell(1)});
                    if( i == 27)jaltetor.Regions.Get(-1, 0);
                    if( i == 28)jaltetor.Regions.Get(3, 0);
                    if( i == 29)jaltetor.Regions.Get(0, -1);
                    if( i == 30)jaltetor.Regions.Get(0, 2);
                    if( i == 31)jaltetor.Regions.GetParameters(-1);
                    if( i == 32)jaltetor.Regions.GetParameters(3);
                    if( i == 33)jaltetor.Regions.SetParameters(-1, new TableCell[]{new TableCell(1), new TableCell(1)});
                    if( i == 34)jaltetor.Regions.SetParameters(3, new TableCell[]{new TableCell(1), new TableCell(1)});
                    if( i == 35)jaltetor.Regions.Set(-1, 0, new TableCell(1));
                    if( i == 36)jaltetor.Regions.Set(3, 0, new TableCell(1));
                    if( i == 37)jaltetor.Regions.Set(0, -1, new TableCell(1));
                    if( i == 38)jaltetor.Regions.Set(0, 2, new TableCell(1));
                    if( i == 39)jaltetor.Regions.Remove(-1);
                    if( i == 40)jaltetor.Regions.Remove(3);

                    // If the call does not throw, the assertion's own exception lands in the
                    // catch. It is not a JALTETORParameterTableException, so the test still fails.
                    Assert.Fail();
                }
                catch(Exception e)
                {
                    Console.WriteLine(e.Message);
                    Assert.IsTrue(e is JALTETORParameterTableException);
                    // The message check ties each exception to an index range rather than to some
                    // other failure that raises the same exception type.
                    Assert.IsTrue(e.Message.Contains("out of bounds"));

                    System.Console.WriteLine("i value " + i + " OK.");
                }
            }
            
        }
        [Test]
        public void Test3_3_Equals()
        {
            ParameterTable jaltetor = new ParameterTable();

            jaltetor.Regions.Add(new RegionCell(new RegionCell.RegionStruct("Reg1")), new TableCell[]{});
            jaltetor.Regions.Add(new RegionCell(new RegionCell.RegionStruct("Reg2")), new TableCell[]{});
            jaltetor.Regions.Add(new RegionCell(new RegionCell.RegionStruct("Reg3")), new TableCell[]{});

            jaltetor.Parameters.Add("MyOwn", new TableCell[]{new RESCell(1), new RESCell(2), new RESCell(3)});
            jaltetor.Parameters.Add("Second", new TableCell[]{new RESCell(5), new RESCell(6.5), new RESCell(7)});

            ParameterTable jaltetor2 = new ParameterTable();
            jaltetor2.Parameters.Add(new string[]{"MyOwn", "Second"});

            jaltetor2.Regions.Add(new RegionCell(new RegionCell.RegionStruct("Reg1")), new TableCell[]{new RESCell(1), new RESCell(5)});
            jaltetor2.Regions.Add(new RegionCell(new RegionCell.RegionStruct("Reg2")), new TableCell[]{new RESCell(2), new RESCell(6.5)});
            jaltetor2.Regions.Add(new RegionCell(new RegionCell.RegionStruct("Reg3")), new TableCell[]{new RESCell(3), new RESCell(7)});
            
            Console.WriteLine(jaltetor.ToString());
            Console.WriteLine(jaltetor2.ToString());
            // jaltetor2 is built transposed, names first and rows after, yet equals jaltetor cell
            // by cell.
            Assert.IsTrue(jaltetor.Equals(jaltetor2));

            // Regions[0,1] is region 0, parameter 1: Reg1's Second value changes from 5 to 100, so
            // the tables differ. Set(0,1, 5) then puts the old value back.
            jaltetor2.Regions[0,1] = new RESCell(100);
            Assert.IsFalse(jaltetor.Equals(jaltetor2));

            jaltetor2.Regions.Set(0,1,new RESCell(5));
            Assert.IsTrue(jaltetor.Equals(jaltetor2));

            // These two lines hit the same cell from opposite index orders: Regions[0,0] is region
            // 0, parameter 0, and the table indexer [0,0] is parameter 0, region 0. The second
            // write puts back 1, so the tables are equal again.
            jaltetor2.Regions[0,0] = new RESCell(100);
            jaltetor2[0,0] = new RESCell(1);

            Assert.IsTrue(jaltetor.Equals(jaltetor2));

        }
        [Test]
        public void Test3_7_Changing_Region_Parameter_Names()
        {
            ParameterTable jaltetor = new ParameterTable();

            jaltetor.Regions.Add(new RegionCell(new RegionCell.RegionStruct("Reg1")), new TableCell[]{});
            jaltetor.Regions.Add(new RegionCell(new RegionCell.RegionStruct("Reg2")), new TableCell[]{});
            jaltetor.Regions.Add(new RegionCell(new RegionCell.RegionStruct("Reg3")), new TableCell[]{});

            jaltetor.Parameters.Add("MyOwn", new TableCell[]{new RESCell(1), new RESCell(2), new RESCell(3)});
            jaltetor.Parameters.Add("Second", new TableCell[]{new RESCell(5), new RESCell(6.5), new RESCell(7)});

            ParameterTable jaltetor2 = new ParameterTable();
            jaltetor2.Regions.Add(new RegionCell(new RegionCell.RegionStruct("Reg1")), new TableCell[]{});
            jaltetor2.Regions.Add(new RegionCell(new RegionCell.RegionStruct("Reg2")), new TableCell[]{});
            jaltetor2.Regions.Add(new RegionCell(new RegionCell.RegionStruct("Lohi")), new TableCell[]{});

            jaltetor2.Parameters.Add("MyOwn", new TableCell[]{new RESCell(1), new RESCell(2), new RESCell(3)});
            jaltetor2.Parameters.Add("Kukko", new TableCell[]{new RESCell(5), new RESCell(6.5), new RESCell(7)});

            // Every value matches, but the third region name and the second parameter name differ,
            // so Equals compares names too.
            Assert.IsFalse(jaltetor.Equals(jaltetor2));
            
            // The renamed header is stored through SetHeader. After SetName below, both names
            // match jaltetor2 and the tables compare equal.
            RegionCell h = jaltetor.Regions.GetHeader(2);
            h.Region.Name = "Lohi";
            jaltetor.Regions.SetHeader(2, h);

            Assert.IsTrue(jaltetor.Parameters.GetName(1).Equals("Second"));
            jaltetor.Parameters.SetName(1, "Kukko");

            Console.WriteLine(jaltetor.ToString());
            Assert.IsTrue(jaltetor.Equals(jaltetor2));
        }
        [Test]
        [Category("ExternalData")]
        public void Test3_4_PrintToStdOut()
        {
            // Reads from a fixed path on the P: drive; the ExternalData category lets runs without
            // that file leave this test out.
            string filename = "P:\\data\\res\\testi.res";

            RESFile tmp = new RESFile();
            tmp.ReadFile(filename);
            tmp.Data.WriteToSTDOut();
        }

        [Test]
        [Category("ExternalData")]
        public void Test2_3_SortByParameter()
        {
            string filename = "P:\\data\\res\\testi.res";
            
            RESFile tmp = new RESFile();
            tmp.ReadFile(filename);

            // Sorts rows by the "vb" column; Test5_3 shows that false gives ascending order of
            // that column's values.
            tmp.Data.Parameters.Sort("vb", false);
            tmp.WriteFile("RES.res");

            Console.WriteLine(tmp.Data.ToString());

            // Compares the written file with a stored sorted reference by running an external
            // program; the test needs the helper's result to be 0.
            Assert.IsTrue(TestHelpers.getStdOut("P:\\\\bin\\\\windows\\\\resmatch.exe", "RES.res res\\Params_Sorted.res") == 0);
        }
        
        [Test]
        public void Test2_4_FindParameters()
        {
            Console.WriteLine("TEST: FINDING PARAMETERS");
            ParameterTable jaltetor = new ParameterTable();

            jaltetor.Regions.Add(new RegionCell(new RegionCell.RegionStruct("Reg1")), new TableCell[]{});
            jaltetor.Regions.Add(new RegionCell(new RegionCell.RegionStruct("Reg2")), new TableCell[]{});
            jaltetor.Regions.Add(new RegionCell(new RegionCell.RegionStruct("Reg3")), new TableCell[]{});

            jaltetor.Parameters.Add("MyOwn", new TableCell[]{new RESCell(2), new RESCell(1), new RESCell(3)});
            jaltetor.Parameters.Add("Second", new TableCell[]{new RESCell(5), new RESCell(6.5), new RESCell(7)});
            jaltetor.Parameters.Add("See", new TableCell[]{new RESCell(5), new RESCell(6.6), new RESCell(7)});
            jaltetor.Parameters.Add("Soo", new TableCell[]{new RESCell(15), new RESCell(16.5), new RESCell(17)});

            // Find returns a new ParameterTable holding only the parameters whose name contains
            // the text, in their original order. "o" matches MyOwn, Second and Soo but not See.
            // The region values come along, so [1][1] is Second in Reg2, 6.5.
            ParameterTable match = jaltetor.Parameters.Find("o");

            Assert.IsTrue(match.Parameters.Count == 3);
            Assert.IsTrue(match.Parameters.GetName(0).Equals("MyOwn"));
            Assert.IsTrue(match.Parameters.GetName(1).Equals("Second"));
            Assert.IsTrue(match.Parameters.GetName(2).Equals("Soo"));
            Assert.IsTrue(match.Parameters[1][1].Value == 6.5);

            Console.WriteLine(match.ToString());
        }

        [Test]
        public void Test3_5_Enumerators()
        {
            Console.WriteLine("TESTING ENUMERATORS:");
            Console.WriteLine("Parameters:");
            ParameterTable jaltetor = new ParameterTable();

            jaltetor.Regions.Add(new RegionCell(new RegionCell.RegionStruct("Reg1")), new TableCell[]{});
            jaltetor.Regions.Add(new RegionCell(new RegionCell.RegionStruct("Reg2")), new TableCell[]{});
            jaltetor.Regions.Add(new RegionCell(new RegionCell.RegionStruct("Reg3")), new TableCell[]{});

            jaltetor.Parameters.Add("MyOwn", new TableCell[]{new RESCell(2), new RESCell(1), new RESCell(3)});
            jaltetor.Parameters.Add("Second", new TableCell[]{new RESCell(5), new RESCell(6.5), new RESCell(7)});
            jaltetor.Parameters.Add("third", new TableCell[]{new RESCell(4), new RESCell(6.5), new RESCell(8)});

            int i =0;
            // Enumerating Parameters yields one column per parameter, in the order added, with
            // values ordered by region. A fourth element would reach the throw, so the enumeration
            // must stop at exactly three.
            foreach(TableCell[] element in jaltetor.Parameters)
            {
                if(i==0)
                {
                    Assert.IsTrue(element[0].Value == 2);
                    Assert.IsTrue(element[2].Value == 3);
                }
                else if(i==1)
                {
                    Assert.IsTrue(element[0].Value == 5);
                    Assert.IsTrue(element[2].Value == 7);
                }
                else if(i==2)
                {
                    Assert.IsTrue(element[0].Value == 4);
                    Assert.IsTrue(element[2].Value == 8);
                }
                else
                    throw new Exception();

                System.Console.WriteLine("Index " + i + " OK");
                i++;
            }
            System.Console.WriteLine("Regions:");

            i =0;
            // Enumerating Regions yields rows instead: Reg2's row is {1, 6.5, 6.5}, taking the
            // middle value of MyOwn, Second and third in turn, and Reg3's row is {3, 7, 8}.
            foreach(TableCell[] element in jaltetor.Regions)
            {
                if(i==0)
                {
                    Assert.IsTrue(element[0].Value == 2);
                    Assert.IsTrue(element[1].Value == 5);
                }
                else if(i==1)
                {
                    Assert.IsTrue(element[0].Value == 1);
                    Assert.IsTrue(element[2].Value == 6.5);
                }
                else if(i==2)
                {
                    Assert.IsTrue(element[0].Value == 3);
                    Assert.IsTrue(element[2].Value == 8);
                }
                else
                    throw new Exception();

                System.Console.WriteLine("Index " + i + " OK");
                i++;
            }

        }
        
        /// <summary>
        /// The RES text of a fit: region rows with their SD and CL rows, the units as a comment
        /// line. Written back and read again it is equal, with the units line once.
        /// </summary>
        const string resText =
            "fitk2 1.2.0  (c) 2008 by Example Lab\n" +
            "Date:             2008-05-12 10:31:22\n" +
            "Data file:        subj01.dft\n" +
            "Data nr:          22\n" +
            "Fit method:       NNLS\n" +
            "Data was not weighted.\n" +
            "\n" +
            "Region                K1               k2               Vb\n" +
            "# Units :             ml/(min*ml)      1/min            %\n" +
            "putamen dx 1          0.12345678       0.05000000       4.10000000\n" +
            "  SD    .     .       0.00100000       0.00200000       .\n" +
            "  CL    95%   lower   0.11000000       0.04000000       .\n" +
            "cerebel . .           0.08000000       0.04500000       .\n";

        [Test]
        public void Test5_1_RESFile_Read_Write()
        {
            // The fixture text is written to the temp folder first, so no external data is needed.
            // RESFile(path) keeps the name, and ReadFile() with no argument reads it.
            string path = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "Test5_1.res");
            System.IO.File.WriteAllText(path, resText);
            RESFile res = new RESFile(path);
            res.ReadFile();

            // The program name is the first word of the first line. "Data was not weighted." sets
            // Weighted to false, and the "# Units :" line fills Parameter_Units with one unit per
            // parameter.
            Assert.AreEqual("fitk2", res.Header.ProgramName);
            Assert.AreEqual(22, res.Header.DataNr);
            Assert.IsFalse(res.Header.Weighted);
            Assert.AreEqual(new string[]{"ml/(min*ml)", "1/min", "%"}, res.Data.Parameter_Units);
            // Only the two region lines count as regions. The SD and CL lines under putamen attach
            // to it, giving K1 its SD of 0.001 and its lower confidence limit of 0.11.
            Assert.AreEqual(3, res.Data.Parameters.Count);
            Assert.AreEqual(2, res.Data.Regions.Count);
            RESCell k1 = (RESCell)res.Data.Regions[0, 0];
            Assert.AreEqual(0.12345678, k1.Value);
            Assert.AreEqual(0.001, k1.SD);
            Assert.AreEqual(0.11, k1.CL_lower);

            // written to the file it was read from
            res.WriteFile();
            string written = System.IO.File.ReadAllText(path);
            // Splitting on the marker yields one more piece than there are occurrences, so 1 means
            // the units line was written exactly once.
            Assert.AreEqual(1, written.Split(new string[]{"# Units :"}, StringSplitOptions.None).Length - 1);
            // The header date line is written back unchanged.
            Assert.IsTrue(written.Contains("Date:             2008-05-12 10:31:22"));

            RESFile back = new RESFile();
            back.ReadFile(path);
            // The header compares by value through AreEqual and the data through Equals. No
            // comment comes back on the second read, so the units line is not stored as a comment.
            Assert.AreEqual(res.Header, back.Header);
            Assert.IsTrue(res.Data.Equals(back.Data));
            Assert.AreEqual(res.Data.Parameter_Units, back.Data.Parameter_Units);
            Assert.AreEqual(0, back.Comments.Count);
        }

        /// <summary>
        /// An indented comment is kept as a comment and a line of spaces is skipped.
        /// </summary>
        [Test]
        public void Test5_2_RESFile_Indented_Comment_and_Blank_Line()
        {
            string path = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "Test5_2.res");
            // Two lines follow the table: one of spaces only and one holding an indented comment.
            System.IO.File.WriteAllText(path, resText + "      \n   # refitted\n");
            RESFile res = new RESFile();
            res.ReadFile(path);

            Assert.AreEqual(2, res.Data.Regions.Count);
            // The comment is kept with its leading spaces removed, and neither extra line adds a
            // region.
            Assert.AreEqual(new string[]{"# refitted"}, res.Comments.ToArray());
        }

        [Test]
        public void Test5_3_ParameterTable_in_memory()
        {
            // Names and units go to the constructor. This Regions.Add overload takes the values as
            // separate arguments, one per parameter.
            ParameterTable table = new ParameterTable(new string[]{"K1", "k2"}, new string[]{"ml/(min*ml)", "1/min"});
            table.Regions.Add(new RegionCell(new RegionCell.RegionStruct("putamen")), new RESCell(0.3), new RESCell(0.05));
            table.Regions.Add(new RegionCell(new RegionCell.RegionStruct("cerebel")), new RESCell(0.1), new RESCell(0.04));

            // Sorting on K1 with false orders rows by ascending K1, so cerebel (0.1) moves ahead
            // of putamen (0.3).
            table.Parameters.Sort("K1", false);
            Assert.AreEqual("cerebel", table.Regions.GetHeader(0).Region.Name);

            // Find matches without regard to case, so "k1" selects K1 but not k2. After the sort,
            // putamen's 0.3 sits at region index 1.
            ParameterTable k1 = table.Parameters.Find("k1");
            Assert.AreEqual(1, k1.Parameters.Count);
            Assert.AreEqual(0.3, k1.Parameters["K1"][1].Value);
            Assert.IsTrue(k1.Equals(table.Parameters.Find("K1")));
            // tables of different sizes are unequal either way round
            Assert.IsFalse(table.Equals(k1));
            Assert.IsFalse(k1.Equals(table));

            // ToString pads each column to twelve characters ("Region" plus six spaces, "K1" plus
            // ten) and writes one line per region in current order, each ending in \n. It prints
            // no units line.
            Assert.AreEqual("Region      K1          \ncerebel     0.1         \nputamen     0.3         \n", k1.ToString());
        }

        [Test]
        public void Test5_4_Units_Concentration_and_Decimal_Comma()
        {
            // a converted clone or catenated copy leaves the cells of the source alone
            TACTable t = new TACTable(TestHelpers.generateTimes());
            t.unit = Data_unit.KBQ_per_ML;
            t.AddColumn(TestHelpers.generateTableCells(2));
            TACTable clone = t.Clone();
            // The cells hold kBq/ml, so converting to Bq/ml multiplies by 1000: 2 becomes 2000.
            clone.UnitConversion(Data_unit.BQ_per_ML);
            // t still reads 2 after the clone was converted, so the clone has its own cells.
            Assert.AreEqual(2, t[0, 0].Value);
            Assert.AreEqual(2000, clone[0, 0].Value);
            // t is joined with a copy of itself. After one conversion the joined cell at [1, 0]
            // reads 2000, so the original value of 2 was scaled exactly once.
            t.Catenate(t.Clone());
            t.UnitConversion(Data_unit.BQ_per_ML);
            Assert.AreEqual(2000, t[1, 0].Value);

            // a removed parameter takes its unit along; the concentration is read back
            string path = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "Test5_4.res");
            System.IO.File.WriteAllText(path, resText);
            RESFile res = new RESFile(path);
            res.ReadFile();
            // Removing k2 at index 1 also drops its unit "1/min", leaving the units of K1 and Vb.
            res.Data.Parameters.Remove(1);
            Assert.AreEqual(new string[]{"ml/(min*ml)", "%"}, res.Data.Parameter_Units);
            // The concentration set here survives WriteFile and a fresh read, along with the
            // shortened unit list.
            res.Header.Concentration = "kBq/ml";
            res.WriteFile();
            RESFile back = new RESFile(path);
            back.ReadFile();
            Assert.AreEqual("kBq/ml", back.Header.Concentration);
            Assert.AreEqual(new string[]{"ml/(min*ml)", "%"}, back.Data.Parameter_Units);

            // ',' is the decimal point as well as '.'
            path = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "Test5_4.dft");
            // Both numbers use a comma as the decimal separator: 0,5 is read as the first time
            // cell's mid_time 0.5, and 1,25 as the first curve value 1.25.
            System.IO.File.WriteAllText(path, "DFT1\n.\n.\nTime\n0,5  1,25\n");
            TACTable read = DFTCurveFile.ReadFile(path).Curves;
            Assert.AreEqual(0.5, read.GetTimeCell(0).mid_time);
            Assert.AreEqual(1.25, read[0, 0].Value);
        }

        [Test]
        [Ignore("Disabled")]
        public void Test3_6_SortByTable()
        {

        }

    }
}
