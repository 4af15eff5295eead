using System.Linq;
using FenviRenV2.Engine;
using UnityEngine;
using Xunit;

namespace FenviRenV2.Tests
{
    /// <summary>The fusion games rhs_weixiaogou and rhs_zhaoxiangtong, each played to a score and to game over, and the fusion engine's steps.</summary>
    public class FusionGameTests : GameScene
    {
        public FusionGameTests()
        {
            checkScene = "fusioncheck";
            checkResult = "";
            checkDetails = "集合距离:40;散开距离:40";
        }

        [Fact]
        public void SmilingDogScoresTheFoodAtTheDogsDepthAndEndsAfterThreeMinutes()
        {
            var game = Play<GameController_weixiaogou>("rhs_weixiaogou");
            var shader = game.controller;
            // the food layer that took the full offset stands where the dog's movement ends; a tap while it moves shakes
            var food = shader.zidong.randomImages[shader.OKLayer].position;
            UnityHost.MouseMove(960 + food.x, 540 + food.y);
            Frames(0.5f);
            Player.Commands.Click(shader.zidong.gameObject);
            Assert.True(shader.zidong.inValidClick.isShake);
            Assert.True(Run(() => shader.move.state == 0 && !shader.move.isMoving, 20));
            Player.Commands.Click(shader.zidong.gameObject);
            UnityHost.Step();
            Assert.Equal("5", Score);
            foreach (var key in new[] { KeyCode.Alpha8, KeyCode.Alpha6, KeyCode.Alpha0, KeyCode.Alpha1 }) Press(key);
            Assert.Same(shader.move, Bar.GetComponentInChildren<FusionMonitor>().move);
            Assert.True(Run(() => Bar.GameOverPanel.activeSelf, 181));
        }

        [Fact]
        public void MatchingPictureScoresTheMatchLosesAPointOnAMissAndEndsAfterThreeMinutes()
        {
            var game = Play<GameController_zhaoxiangtong>("rhs_zhaoxiangtong");
            Frames(0.1f);
            int centre = game.centerAnimal.GetComponent<CenterAnimal_zhaoxiangtong>().index;
            Player.Commands.Click(game.btnList.First(b => b.GetComponent<Btn_zhaoyuanjin>().index == centre));
            Assert.Equal("5", Score);
            centre = game.centerAnimal.GetComponent<CenterAnimal_zhaoxiangtong>().index;
            Player.Commands.Click(game.btnList.First(b => b.GetComponent<Btn_zhaoyuanjin>().index != centre));
            Assert.Equal("4", Score);
            Assert.True(Run(() => Bar.GameOverPanel.activeSelf, 181));
            Assert.Equal(4, TreatManager.LastGameScore);
        }
    
        /// <summary>Three right answers widen the model's limit by one step; each wrong one narrows it, to no less than 5.</summary>
        [Theory]
        [InlineData(1)]
        [InlineData(2)]
        public void FusionEngineStepsTheLimitFromTheStoredCheck(int model)
        {
            var main = SignedIn();
            Check(main, "fusioncheck", checkResult, checkDetails);
            var move = UnityHost.AddRoot<MoveManager>();
            float Limit() => model == 1 ? move.max_polymerization : move.max_dispersed;
            Assert.Equal(40 * GameParam.jh_training_initial_value + GameParam.fusionVisualSet, move.max_dispersed);
            Assert.Equal(40 * GameParam.sk_training_initial_value + GameParam.fusionOpticDispersion, move.max_polymerization);
            float start = Limit(), step = model == 1 ? GameParam.fusionOpticDispersion : GameParam.fusionVisualSet;
            Assert.True(step > 0);
            move.model = model;
            move.Right();
            move.Right();
            Assert.Equal(start, Limit());
            move.Right();
            Assert.Equal(start + step, Limit());
            move.Wrong();
            Assert.Equal(start, Limit());
            for (int i = 0; i < 100; i++) move.Wrong();
            Assert.Equal(5, Limit());
        }

        /// <summary>A layer added after the build stands in the same place among the cyan copies as among the red ones.</summary>
        [Fact]
        public void ALayerAddedToTheSmilingDogsViewKeepsTheLayerOrderForBothEyes()
        {
            var game = Play<GameController_weixiaogou>("rhs_weixiaogou");
            var view = game.controller.zidong;
            view.Add(new FenviRenV2.Bahaviour.RandomImage { size = new Vector2(300, 300) });
            Assert.Single(view.randomImages.Select(layer => layer.rectTransformR.GetSiblingIndex() - layer.rectTransformL.GetSiblingIndex()).Distinct());
        }

        /// <summary>A run without continuation empties the engine's state queue; the auto button starts the next run.</summary>
        [Fact]
        public void TheAutoButtonRunsTheFusionEngineAgainAfterARunHasEnded()
        {
            var main = SignedIn();
            Check(main, "fusioncheck", checkResult, checkDetails);
            var move = UnityHost.AddRoot<MoveManager>();
            for (int run = 0; run < 2; run++)
            {
                move.ButtonAuto();
                Assert.True(Run(() => move.state == 7, 60));
            }
        }
    }
}
