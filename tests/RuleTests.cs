/*
 * Tests game rules on objects built by hand or in a started game: weighted drops from Health, a
 * score that only a win carries over, and GradientManager's choice of colors. Random draws come
 * from a seeded generator, so counts can be checked against ranges.
 */
using System.Linq;
using TeltaNix.TheStars;
using TeltaNix.TheStarsII;
using TeltaNix.UI;
using UnityEngine;
using Xunit;

namespace TeltaNix.Tests
{
    public class RuleTests : Play
    {
        static int Count(string name) => Object.FindObjectsOfType<Transform>().Count(t => t.name == name);

        static Health Rock(params DropWeight[] drops)
        {
            var rock = new GameObject("Rock").AddComponent<Health>();
            rock.dropList = drops;
            return rock;
        }

        [Fact]
        public void HealthDropsItsWeightedChoiceCountTimes()
        {
            Random.InitState(1);
            GameObject a = Engine.Prefab(new GameObject("A")), b = Engine.Prefab(new GameObject("B"));
            // A has weight 0 and is never chosen; B has weight 1 and a count of 2, so exactly two
            // B clones appear.
            var rock = Rock(new DropWeight { prefab = a, weight = 0, count = 5 }, new DropWeight { prefab = b, weight = 1, count = 2 });
            rock.Damage(1);
            Rock().Damage(1);
            Engine.Frame();
            Assert.True(rock == null);
            Assert.Equal(0, Count("A(Clone)"));
            Assert.Equal(2, Count("B(Clone)"));

            for (int i = 0; i < 200; i++)
            {
                Rock(new DropWeight { prefab = a, weight = 1 }, new DropWeight { prefab = b, weight = 3 }).Damage(1);
            }
            // With weights 1 and 3, A should be about a quarter of 200 drops, that is 50, and the
            // range 30 to 70 allows for chance. Each rock adds one clone, so together with the
            // earlier two B clones the total is 202.
            Assert.InRange(Count("A(Clone)"), 30, 70);
            Assert.Equal(202, Count("A(Clone)") + Count("B(Clone)"));
        }

        [Fact]
        public void AWinCarriesItsScoreIntoTheNextGameAndALossDoesNot()
        {
            Start("stars", 1, ("THE_STAR_INTRO_SKIP", 1));
            ToGame();
            GameUIController.instance.Score(40);
            GameUIController.instance.GameOver(true);
            Run("click Victory.NextLevel", "wait 6");
            Assert.Equal(40, GameUIController.instance.gameScore);
            GameUIController.instance.GameOver(false);
            Run("click GameUIController.RestartGame", "wait 6");
            Assert.Equal(0, GameUIController.instance.gameScore);
        }

        [Fact]
        public void NextColorNeverRepeatsTheCurrentColor()
        {
            var go = new GameObject("GradientManager");
            // The object stays inactive until colorPool is set, so the component starts up with
            // the pool already in place.
            go.SetActive(false);
            var gradient = go.AddComponent<GradientManager>();
            var pool = new[] { Color.red, Color.cyan, Color.yellow };
            gradient.colorPool = pool;
            go.SetActive(true);
            Color current = gradient.GetCurrentColor();
            for (int i = 0; i < 50; i++)
            {
                Color next = gradient.NextColor();
                Assert.NotEqual(current, next);
                Assert.Contains(next, pool);
                current = next;
            }
            // A one-color pool leaves nothing else to pick, and NextColor must still return that
            // color.
            gradient.colorPool = new[] { Color.red };
            Assert.Equal(Color.red, gradient.NextColor());
        }
    }
}
