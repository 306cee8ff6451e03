/*
 * Converts "#RRGGBB" colour strings into System.Drawing colours and holds the fixed SQL texts used
 * as preview samples. Each colour channel is read on its own from a fixed two-character position,
 * so the string must keep exactly that layout. The SQL constants are plain verbatim strings. Many
 * hold several statements or line breaks, so one sample can show a whole group of related options
 * at work.
 */
using System;
using System.Drawing;

namespace TellaLin
{
    /// <summary>
    /// Colour conversions for the profile's "#RRGGBB" option values, and the sample SQL that the
    /// preview box shows for each option tab.
    /// </summary>
    public static class Util
    {
        /// <summary>
        /// Builds an opaque colour, since FromArgb with three arguments sets alpha to 255. For
        /// example, "#1A2B3C" gives R 0x1A = 26, G 0x2B = 43 and B 0x3C = 60. A null string throws
        /// NullReferenceException. Text shorter than seven characters throws
        /// ArgumentOutOfRangeException. Non-hex digits throw FormatException.
        /// </summary>
        public static Color getColorFromHexString(string hex)
        {
            return Color.FromArgb(getRFromHexString(hex), getGFromHexString(hex), getBFromHexString(hex));
        }

        public static int getRFromHexString(string hex)
        {
            // Index 0 is skipped without being checked, so any first character is accepted in
            // place of "#".
            return Convert.ToInt32(hex.Substring(1, 2), 16);
        }

        public static int getGFromHexString(string hex)
        {
            // Characters 3 and 4 give the green value, in the range 0 to 255.
            return Convert.ToInt32(hex.Substring(3, 2), 16);
        }

        public static int getBFromHexString(string hex)
        {
            // Characters 5 and 6 give the blue value. Anything after index 6 is ignored.
            return Convert.ToInt32(hex.Substring(5, 2), 16);
        }

        /// <summary>
        /// A single statement with a join, a filter and an ordering, for the general options.
        /// </summary>
        public const string pGeneral =
@"select e.id, e.name, d.name dept from employee e join department d on d.id = e.dept_id where e.salary > 1000 order by e.name;";

        /// <summary>
        /// Contains one example of each kind of token that gets its own colour: a line comment, a
        /// block comment, keywords, a function, a string literal, a number, a CASE expression and a
        /// bind variable.
        /// </summary>
        public const string Colors =
@"-- line comment
/* block comment */
select e.id, upper(e.name), 'literal', 42, case when e.active = 1 then 'yes' else 'no' end state
from employee e where e.id = :id;";

        /// <summary>
        /// Written in mixed case, so switching the keyword and name case options makes a visible
        /// difference.
        /// </summary>
        public const string pUpperLower =
@"Select Count(*) Cnt, Max(e.Salary) Top_Salary From Employee e Where e.Dept_Id = 10 Group By e.Dept_Id;";

        /// <summary>
        /// Holds two statements, so the output format can show how statements are separated.
        /// </summary>
        public const string pOutputFormat =
@"select id, name from employee where dept_id = 10;
update employee set salary = salary * 1.1 where id = 7;";

        public const string pAlignment =
@"select e.id as emp_id, e.first_name || ' ' || e.last_name as full_name, e.salary * 12 as year_salary
from employee e where e.dept_id = 10 and e.salary >= 1000 and e.name like 'A%';";

        /// <summary>
        /// Puts comments at the start of a line, after a column, inside a statement and after the
        /// closing semicolon.
        /// </summary>
        public const string pComments =
@"-- employees of one department
select id, -- the key
 name /* the display name */
from employee where dept_id = 10; /* block comment at the end */";

        /// <summary>
        /// Uses uneven spacing around commas, brackets and "=" on purpose, so the whitespace
        /// options have something to normalise.
        /// </summary>
        public const string pWhiteSpaces =
@"select   id,name,nvl( bonus,0 )   from employee where dept_id=10 and ( salary>1000 or bonus  =0 );";

        public const string pSQL =
@"select d.name, count(*) from department d join employee e on e.dept_id = d.id where d.active = 1 group by d.name having count(*) > 5 order by 2 desc;";

        /// <summary>
        /// Spans three lines and uses inner and outer joins, a join with two conditions, GROUP BY,
        /// HAVING and ORDER BY.
        /// </summary>
        public const string pSQLSelect =
@"select e.id, e.name, d.name, l.city from employee e inner join department d on d.id = e.dept_id and d.active = 1
left outer join location l on l.id = d.loc_id where e.salary > 1000 and e.bonus is not null
group by e.id, e.name, d.name, l.city having count(*) > 1 order by e.name, l.city;";

        public const string pSQLInsUpdDel =
@"insert into employee (id, name, dept_id, salary) values (7, 'Smith', 10, 1000);
update employee set salary = salary * 1.1, bonus = 100 where dept_id = 10 and active = 1;
delete from employee where dept_id = 20 and salary < 500;";

        public const string pSQLMerge =
@"merge into employee t using new_employee s on (t.id = s.id and t.dept_id = s.dept_id)
when matched then update set t.name = s.name, t.salary = s.salary
when not matched then insert (id, name, salary) values (s.id, s.name, s.salary);";

        public const string pSQLLists =
@"select id, name, dept_id, salary, bonus, hire_date, manager_id, phone, email from employee order by name, hire_date;
insert into employee (id, name, dept_id, salary, bonus) values (7, 'Smith', 10, 1000, 0);";

        /// <summary>
        /// Every function call has its own argument list, so the list-breaking options can act
        /// inside brackets.
        /// </summary>
        public const string pMySQLLists =
@"select my_function(id, name, dept_id, salary), my_other_function(bonus, 'A', 'B') from employee where my_check(id, 1) = 1;";

        /// <summary>
        /// Nests bracketed AND/OR groups and an EXISTS subquery, to exercise the condition options.
        /// </summary>
        public const string pSQLCond =
@"select id from employee where (dept_id = 10 or dept_id = 20) and (salary > 1000 and (bonus is null or bonus < 100))
and exists (select 1 from department d where d.id = employee.dept_id and d.active = 1);";

        public const string pSQLCase =
@"select id, case when salary > 5000 then 'high' when salary > 1000 then 'middle' else 'low' end salary_class,
case dept_id when 10 then 'sales' else 'other' end dept from employee;";

        public const string pSQLAnalytic =
@"select id, dept_id, salary, rank() over (partition by dept_id order by salary desc) rnk,
sum(salary) over (partition by dept_id order by hire_date rows between unbounded preceding and current row) running_sum from employee;";

        /// <summary>
        /// The parameters cover IN, OUT and a DEFAULT value, for the stored-procedure parameter
        /// options.
        /// </summary>
        public const string pSPPArms =
@"create or replace procedure raise_salary (p_dept_id in number, p_percent in number default 10, p_count out number) as
begin update employee set salary = salary * (1 + p_percent / 100) where dept_id = p_dept_id; p_count := sql%rowcount; end;";

        /// <summary>
        /// Uses IF/ELSIF/ELSE and a WHILE loop inside one procedure body.
        /// </summary>
        public const string pSPCond =
@"create or replace procedure check_salary (p_id in number) as v_salary number; v_count number := 0;
begin select salary into v_salary from employee where id = p_id;
if v_salary > 5000 then v_count := 1; elsif v_salary > 1000 then v_count := 2; else v_count := 3; end if;
while v_count < 10 loop v_count := v_count + 1; end loop; end;";

        public const string pSPVars =
@"create or replace procedure init_values as v_id number := 0; v_name varchar2(100) := 'unknown'; v_total_salary number(12,2) := 0;
begin v_id := 7; v_total_salary := v_total_salary + 1000; end;";

        public const string pSPStatements =
@"create or replace procedure move_employee (p_id in number, p_dept_id in number) as
begin update employee set dept_id = p_dept_id, moved = sysdate where id = p_id; log_change(p_id, 'moved', p_dept_id); commit; end;";

        public const string pDDLCreate =
@"create table employee (id number(10) not null, name varchar2(100) not null, dept_id number(10), salary number(12,2) default 0,
constraint pk_employee primary key (id), constraint fk_emp_dept foreign key (dept_id) references department (id));";

        /// <summary>
        /// Contains a bind variable and a quoted literal, which the generated program lines have to
        /// carry through unchanged.
        /// </summary>
        public const string pSQLOutputGenerate =
@"select id, name, salary from employee where dept_id = :dept_id and name like 'A%' order by name;";
    }
}
